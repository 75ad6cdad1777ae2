/*
 * Reads an embedded resource from this assembly by its manifest name and returns its whole text.
 */
using System;
using System.Reflection;
using System.IO;
namespace Solsalor.Data.Mac
{
    public class ResourceReader
    {
        public ResourceReader()
        {
        }

        public static String GetResource (String resource)
        {
            var assembly = typeof(ResourceReader).GetTypeInfo().Assembly;
            assembly.GetManifestResourceNames();
            // The true flag lets the reader pick the encoding from a byte order mark; an unknown
            // name gives a null stream, which this constructor rejects by throwing.
            using (var reader = new System.IO.StreamReader(assembly.GetManifestResourceStream(resource),true)) {
                return reader.ReadToEnd(); 
            }
        }

    }
}
