/*
 * Checks XML persistence of the random-data request classes through reflection, so each class must
 * offer the same methods by name. Filled sets every property type it knows to a non-default value.
 * The object is then compared by its ToXmlString output after a file round trip, after a string
 * round trip where the class offers one, and its ToXmlDocument root is checked. A separate test
 * checks the ToString layout of LocationSelectionCriteria.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using PFCollectionsObjects;
using PFRandomDataProcessor;
using Xunit;

namespace PFLibraries.Tests
{
    public class RandomDataXmlTests
    {
        /// <summary>
        /// Gives every public read/write property a value other than its default.
        /// </summary>
        private static object Filled(Type type)
        {
            // Needs a public parameterless constructor; properties of any other type keep their
            // constructed values.
            object obj = Activator.CreateInstance(type);
            foreach (PropertyInfo p in type.GetProperties())
            {
                Type t = p.PropertyType;
                if (t == typeof(string)) p.SetValue(obj, "value of " + p.Name, null);
                else if (t == typeof(bool)) p.SetValue(obj, !(bool)p.GetValue(obj, null), null);
                else if (t == typeof(int)) p.SetValue(obj, 42, null);
                else if (t == typeof(double)) p.SetValue(obj, 12.5, null);
                else if (t.IsEnum) p.SetValue(obj, Enum.GetValues(t).GetValue(Enum.GetValues(t).Length - 1), null);
                else if (t == typeof(PFList<string>)) ((PFList<string>)p.GetValue(obj, null)).AddRange(new[] { p.Name + " one", p.Name + " two" });
            }
            return obj;
        }

        private static string Xml(object obj)
        {
            // Looks up ToXmlString by name, so it must be a public instance method with no
            // parameter overloads.
            return (string)obj.GetType().GetMethod("ToXmlString").Invoke(obj, null);
        }

        [Theory]
        [InlineData(typeof(RandomPersonName))]
        [InlineData(typeof(RandomBusinessName))]
        [InlineData(typeof(RandomAddressLine1))]
        [InlineData(typeof(RandomAddressLine2))]
        [InlineData(typeof(RandomBooleanDataRequest))]
        [InlineData(typeof(RandomBytesDataRequest))]
        [InlineData(typeof(RandomLocation))]
        [InlineData(typeof(RandomPersonDemographics))]
        [InlineData(typeof(LocationSelectionCriteria))]
        public void RoundTripsThroughFileStringAndDocument(Type type)
        {
            object original = Filled(type);
            string xml = Xml(original);
            // Guards against a filled object serialising the same as a fresh one, which would make
            // every round-trip comparison prove nothing.
            Assert.NotEqual(Xml(Activator.CreateInstance(type)), xml);

            // GetTempFileName creates an empty file that SaveToXmlFile then writes to; the finally
            // block deletes it even when an assertion fails.
            string path = Path.GetTempFileName();
            try
            {
                type.GetMethod("SaveToXmlFile").Invoke(original, new object[] { path });
                // Invoked with a null target, so LoadFromXmlFile must be static.
                object fromFile = type.GetMethod("LoadFromXmlFile").Invoke(null, new object[] { path });
                Assert.IsType(type, fromFile);
                Assert.Equal(xml, Xml(fromFile));
            }
            finally
            {
                File.Delete(path);
            }

            MethodInfo loadFromString = type.GetMethod("LoadFromXmlString");
            // Classes without LoadFromXmlString skip only the string round trip.
            if (loadFromString != null)
            {
                Assert.Equal(xml, Xml(loadFromString.Invoke(null, new object[] { xml })));
            }
            XmlDocument doc = (XmlDocument)type.GetMethod("ToXmlDocument").Invoke(original, null);
            Assert.Equal(type.Name, doc.DocumentElement.Name);
        }

        [Fact]
        public void LocationCriteriaToStringListsTheRegions()
        {
            LocationSelectionCriteria criteria = new LocationSelectionCriteria();
            criteria.Country = enCountry.UnitedStates;
            criteria.Regions.Add("West");
            criteria.Regions.Add("Midwest");

            string text = criteria.ToString();
            Assert.Contains("UnitedStates", text);
            // Items are written as "Index n: value" separated by two spaces, under the field name
            // _regions.
            Assert.Contains("_regions: Index 0: West  Index 1: Midwest", text);
        }
    }
}
