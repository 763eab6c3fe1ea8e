/*
 * Runs shell scripts through PFProcess with both streams redirected, checking that captured
 * messages hold stdout and stderr, that exit code and elapsed time are recorded, that a timeout
 * ends a run without affecting the next run on the same object, and that heavy output on both
 * streams does not stall. A last test reads a config value with a default.
 */
using AppGlobals;
using PFProcessObjects;
using Xunit;

namespace PFLibraries.Tests
{
    public class ProcessAndConfigTests
    {
        private static PFProcess ShellProcess(string script)
        {
            PFProcess process = new PFProcess();
            process.ExecutableToRun = "/bin/sh";
            // The script sits inside double quotes for sh -c, so scripts passed here must not
            // contain double quotes themselves.
            process.Arguments = "-c \"" + script + "\"";
            process.RedirectStandardOutput = true;
            process.RedirectStandardError = true;
            return process;
        }

        [Fact]
        public void RunCapturesOutputErrorExitCodeAndTime()
        {
            PFProcess process = ShellProcess("echo to-output; echo to-error 1>&2; exit 3");
            process.Run();
            Assert.Contains("to-output", process.ProcessMessages);
            Assert.Contains("to-error", process.ProcessMessages);
            Assert.Equal(3, process.ProcessExitCode);
            Assert.True(process.ElapsedTime.TotalMilliseconds > 0);
        }

        [Fact]
        public void RunPastMaxSecondsIsEndedAndNextRunStartsClean()
        {
            // exec makes sleep replace the shell, so ending the process ends sleep itself rather
            // than only its parent shell.
            PFProcess process = ShellProcess("exec sleep 30");
            process.MaxProcessRunSeconds = 1;
            process.Run();
            Assert.Contains("exceeding maximum allowed runtime", process.ProcessMessages);
            Assert.True(process.ElapsedTime.TotalSeconds < 20);

            process.Arguments = "-c \"echo second run\"";
            process.Run();
            Assert.DoesNotContain("exceeding", process.ProcessMessages);
            Assert.Contains("second run", process.ProcessMessages);
            Assert.Equal(0, process.ProcessExitCode);
        }

        [Fact]
        public void RunDrainsOutputAndErrorLargerThanAPipeBuffer()
        {
            // Each seq writes far more than a typical pipe buffer holds, so both streams must be
            // drained while the process runs.
            PFProcess process = ShellProcess("seq 50000 1>&2; seq 50000");
            process.MaxProcessRunSeconds = 10;
            process.Run();
            Assert.DoesNotContain("exceeding", process.ProcessMessages);
            Assert.Equal(0, process.ProcessExitCode);
            Assert.EndsWith("50000\n", process.ProcessMessages);
        }

        [Fact]
        public void ConfigValueOrDefault()
        {
            Assert.Equal("from the test config", AppConfig.GetStringValueFromConfigFile("TestSetting", "default"));
            Assert.Equal("default", AppConfig.GetStringValueFromConfigFile("AbsentSetting", "default"));
        }
    }
}
