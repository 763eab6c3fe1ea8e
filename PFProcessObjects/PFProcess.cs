using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace PFProcessObjects
{
    /// <summary>
    /// Wraps one run of an external program: set the start options, call Run, then read
    /// ProcessMessages, ProcessExitCode and ElapsedTime.
    /// </summary>
    public class PFProcess
    {
        #region Private vars

        private bool _useShellExecute;
        private bool _redirectStandardOutput;
        private bool _redirectStandardError;
        private bool _redirectStandardInput;
        private bool _checkIfProcessWaitingForInput;

        private StringBuilder _msg = new StringBuilder();

        /// <summary>
        /// A single Process is created with the object and reused by every call to Run; each Run
        /// closes it at the end, which releases the handle of the process it ran.
        /// </summary>
        private Process oProcess = new Process();

        private string _workingDirectory = string.Empty;
        private string _executableToRun = string.Empty;
        private string _arguments = string.Empty;
        private bool _createNoWindow = true;
        private PFProcessWindowStyle _windowStyle = PFProcessWindowStyle.Hidden;

        private string _processMessages = string.Empty;
        /// <summary>
        /// Keeps -1 until Run finishes, and keeps its last value between runs.
        /// </summary>
        private int _processExitCode = -1;
        private TimeSpan _elapsedTime = TimeSpan.MinValue;

        private int _maxProcessRunSeconds = 60;

        #endregion

        #region Constructors & destructors

        public PFProcess()
        {

        }

        #endregion

        #region Public properties

        public string WorkingDirectory
        {
            get { return _workingDirectory; }
            set { _workingDirectory = value; }
        }
        public string ExecutableToRun
        {
            get { return _executableToRun; }
            set { _executableToRun = value; }
        }

        public string Arguments
        {
            get { return _arguments; }
            set { _arguments = value; }
        }

        public bool CreateNoWindow
        {
            get { return _createNoWindow; }
            set { _createNoWindow = value; }
        }

        public PFProcessWindowStyle WindowStyle
        {
            get { return _windowStyle; }
            set { _windowStyle = value; }
        }
	
        public bool UseShellExecute
        {
            get { return _useShellExecute; }
            set { _useShellExecute = value; }
        }
	
        public bool RedirectStandardOutput
        {
            get { return _redirectStandardOutput; }
            set { _redirectStandardOutput = value; }
        }
	
        public bool RedirectStandardError
        {
            get { return _redirectStandardError; }
            set { _redirectStandardError = value; }
        }

        public bool RedirectStandardInput
        {
            get { return _redirectStandardInput; }
            set { _redirectStandardInput = value; }
        }

        public string ProcessMessages
        {
            get { return _processMessages; }
            set { _processMessages = value; }
        }

        public int ProcessExitCode
        {
            get { return _processExitCode; }
            set { _processExitCode = value; }
        }

        public TimeSpan ElapsedTime
        {
            get { return _elapsedTime; }
            set { _elapsedTime = value; }
        }

        /// <summary>
        /// Some command line processes will cease all operations until they receive extra user input.
        /// If true, this property will try and detect if an external process is waiting for extra user input:
        /// This is done by checking if any of the process threads are waiting for a reply from another
        /// process thread (usually the user interface thread). Therefore, this property only works if
        /// RedirectStandardError, RedirectStandardOutput and RedirectStandardInput are all set to true.
        /// </summary>
        public bool CheckIfProcessWaitingForInput
        {
            get { return _checkIfProcessWaitingForInput; }
            set { _checkIfProcessWaitingForInput = value; }
        }

        /// <summary>
        /// Maximum number of seconds a start up process will be allowed the run
        /// before GalveTix kills that process. If 0 or -1, process will
        /// be allowed to run indefinately
        /// </summary>
        public int MaxProcessRunSeconds
        {
            get { return _maxProcessRunSeconds; }
            set { _maxProcessRunSeconds = value; }
        }

        #endregion

        #region Public methods

        public void Run()
        {
            // Seconds become milliseconds here, so 60 gives 60,000; any value of 0 or below turns
            // the limit off.
            int iMaxRunTimeMs = _maxProcessRunSeconds * 1000;
            DateTime iStartDate = DateTime.MinValue;
            DateTime iEndDate = DateTime.MinValue;
            TimeSpan iRunTime = TimeSpan.MinValue;
            Boolean bExceededMaxRunTime = false;
            Boolean bWaitingForUserInput = false;

            oProcess.StartInfo.WorkingDirectory = _workingDirectory;
            oProcess.StartInfo.FileName = _executableToRun;
            oProcess.StartInfo.Arguments = _arguments;
            oProcess.StartInfo.CreateNoWindow = _createNoWindow;
            oProcess.StartInfo.WindowStyle = (System.Diagnostics.ProcessWindowStyle)_windowStyle;
            oProcess.StartInfo.UseShellExecute = _useShellExecute;
            oProcess.StartInfo.RedirectStandardOutput = _redirectStandardOutput;
            oProcess.StartInfo.RedirectStandardError = _redirectStandardError;
            oProcess.StartInfo.RedirectStandardInput = _redirectStandardInput;
            oProcess.Start();
            // Both pipes are read while the process runs, so a process that writes more than a
            // pipe buffer holds is not blocked waiting for the reader.
            Task<string> outputText = _redirectStandardOutput ? oProcess.StandardOutput.ReadToEndAsync() : null;
            Task<string> errorText = _redirectStandardError ? oProcess.StandardError.ReadToEndAsync() : null;
            
            iStartDate = DateTime.Now;

            // The first check comes only after one second, so even a process that ends at once
            // makes Run take about a second.
            Thread.Sleep(1000);
            
            while (!oProcess.HasExited)
            {
                iEndDate = DateTime.Now;
                iRunTime = iEndDate.Subtract(iStartDate);

                //Check if process is waiting for user input:
                if(_checkIfProcessWaitingForInput)
                {
                    // The thread list is a snapshot, so each thread is checked against HasExited
                    // again before it is killed.
                    foreach (ProcessThread oThread in oProcess.Threads)
                    {
                        if (!oProcess.HasExited &&
                            oThread.ThreadState == System.Diagnostics.ThreadState.Wait &&
                            oThread.WaitReason == ThreadWaitReason.LpcReply)
                        {
                            // The first waiting thread found ends the process; a process that
                            // exits between the check and the kill was not stopped by this.
                            try
                            {
                                oProcess.Kill();
                                bWaitingForUserInput = true;
                            }
                            catch (InvalidOperationException)
                            {
                            }
                            break;
                        }
                    }
                }

                //Check if max process runtime exceeded.
                if (!bWaitingForUserInput && iRunTime.TotalMilliseconds > iMaxRunTimeMs && iMaxRunTimeMs > 0)
                {
                    // Kill throws when the process has exited since HasExited was checked.
                    try
                    {
                        oProcess.Kill();
                        bExceededMaxRunTime = true;
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
                Thread.Sleep(1000);
            }

            // The buffer is a field, so clearing it stops text from an earlier run leaking into
            // this one.
            _msg.Length = 0;

            if (bExceededMaxRunTime)
            {
                _msg.Append("Process terminated after exceeding maximum allowed runtime. ");
                _msg.Append("Max runtime: ");
                _msg.Append(iMaxRunTimeMs.ToString("#,##0 ms"));
                _msg.Append(Environment.NewLine);
            }

            if (bWaitingForUserInput)
            {
                _msg.Append("Process terminated after stalling while waiting for external input. ");
                _msg.Append(Environment.NewLine);
            }

            // Output and error were read while the process ran; each text is complete once the
            // process closes that stream.
            if (_redirectStandardOutput)
            {
                _msg.Append(outputText.Result);
                // A single space separates output from error text, whether or not either one is
                // empty.
                _msg.Append(" ");
            }

            if (_redirectStandardError)
            {
                _msg.Append(errorText.Result);
            }

            _processMessages = _msg.ToString();

            // Output is read before this wait, so a process that never closes its redirected
            // streams keeps Run blocked here with no time limit.
            oProcess.WaitForExit();
            _processExitCode = oProcess.ExitCode;
            oProcess.Close();

            // Elapsed time covers reading the output as well, so it can be longer than the
            // process's own run time.
            iEndDate = DateTime.Now;
            iRunTime = iEndDate.Subtract(iStartDate);

            _elapsedTime = iRunTime;
        }

        #endregion
    }
}
