using System.IO;

namespace EvneZo.POS.SAFT.Properties
{
    /// <summary>
    /// Texts embedded in the assembly.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The XML schema of the SAF-T (PT) 1.04_01 audit file.
        /// </summary>
        internal static string SAFTPT1_04_01
        {
            get
            {
                using (var reader = new StreamReader(typeof(Resources).Assembly.GetManifestResourceStream("SAFTPT1_04_01.xsd")))
                    return reader.ReadToEnd();
            }
        }
    }
}
