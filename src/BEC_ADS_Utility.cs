using System;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace BradeVel.Drivers.BEC_ADS
{
    /// <summary>
    /// Describes one symbol shown in the tree view. The indexes stay -1 until assigned.
    /// </summary>
    public class CTreeNodeInfo
    {
        // data available for all symbols
        public int SymbolIndex = -1;	// index in BEC_ADS symbol table
        public string strSymbolName;	// Symbol Name
        public int DataTypeIndex = -1;	// user defined data type index

        // string describing the elementary type or the user defined
        // data type. for arrays of udef or udef elements we put in brackets 
        // after the type-name the full datatype name
        public string strDataTypeName = string.Empty;

        // toggles the display of the array post fix
        public bool bIsArrayOfUdef;
    }
    
    /// <summary>
    /// Holds all configurations needed by the BEC_ADS driver
    /// </summary>
    public class BEC_ADS_Config
    {
        /// <summary>
        /// Constants
        /// </summary>
        public const int EXT_FILE_SIZE_1KB = 1024;
        public const int EXT_FILE_SIZE_DEFAULT = 512;   // 512KB
        public const int EXT_FILE_SIZE_MIN = 5;         // 5KB
        public const int EXT_FILE_SIZE_MAX = EXT_FILE_SIZE_1KB;
        /// <summary>
        /// Both this and EXT_FILE_MAX_SIZE equal 512 * 1024 = 524288 bytes.
        /// </summary>
        public const int EXT_FILE_DEFULT_SIZE = (EXT_FILE_SIZE_DEFAULT * EXT_FILE_SIZE_1KB);	// EXT file default size
        public const int EXT_FILE_MAX_SIZE = (EXT_FILE_SIZE_DEFAULT * EXT_FILE_SIZE_1KB);		    // EXT file max size
        public const int SYMBOL_COUNT_DEFAULT = 65535;
        public const int SYMBOL_COUNT_MIN = 1;
        public const int SYMBOL_COUNT_MAX = 65535;

        public const string XML_FILE_NAME = "BEC_ADS.xml";

        /// <summary>
        /// Class Members
        /// </summary>
        public int m_MaxSymbolCount; 
		public uint m_ulMaxEXTFileSize;

        /// <summary>
        /// Class C'tor
        /// </summary>
        public BEC_ADS_Config()
        {
            // Default Values
            m_MaxSymbolCount = SYMBOL_COUNT_DEFAULT;
            // Defaults are set before the file is read, so a missing file, a malformed file or a
            // rejected value leaves them in place.
            m_ulMaxEXTFileSize = EXT_FILE_DEFULT_SIZE;

            GetBEC_ADSSettings();
        }

        /// <summary>
        /// Read the file the holds the BEC_ADS driver settings
        /// This file is located in the directory of this assembly:
        /// BEC_ADS.xml
        /// </summary>
        private void GetBEC_ADSSettings()
        {
           

            // Any failure while locating or reading the file is swallowed and the defaults stay,
            // so construction never throws from here.
            try
            {
                // get full xml file name
                Assembly asemb = Assembly.GetAssembly(GetType());
                // The settings file is looked up next to this assembly, not in the working
                // directory.
                String strFilePath = String.Format("{0}{1}",Path.GetDirectoryName(asemb.Location),Path.DirectorySeparatorChar);
                strFilePath += XML_FILE_NAME ;

                // verify the file exists
                if(File.Exists(strFilePath))
                {
                    // deserialize the XML file
                    XmlSerializer xmlSeriliz = new XmlSerializer(typeof(CBEC_ADSSettings));
                    FileStream fs = new FileStream(strFilePath,FileMode.Open);
                    CBEC_ADSSettings AdsSettings = null;
                    try
                    {
                        AdsSettings = (CBEC_ADSSettings)xmlSeriliz.Deserialize(fs);
                    }
                    catch
                    {
                        // On malformed XML the stream is closed and neither setting is changed.
                        fs.Close();
                        return;
                    }

                    fs.Close();

                    // copy content
                    if (AdsSettings.MaxSymbolCount >= SYMBOL_COUNT_MIN && 
                        AdsSettings.MaxSymbolCount <= SYMBOL_COUNT_MAX)
                    {
                        m_MaxSymbolCount = AdsSettings.MaxSymbolCount;
                    }

                    // The limits are in KB (5 to 1024). A value outside them keeps the current
                    // byte size and does not clamp it.
                    if (AdsSettings.MaxEXTFileSize >= EXT_FILE_SIZE_MIN && 
                        AdsSettings.MaxEXTFileSize <= EXT_FILE_SIZE_MAX)
                    {
                        // The file gives the size in KB and the field holds bytes: 5 becomes 5120
                        // and 1024 becomes 1048576. The cast to uint happens before the multiply,
                        // so the product is computed as uint.
                        m_ulMaxEXTFileSize = (uint)AdsSettings.MaxEXTFileSize * EXT_FILE_SIZE_1KB;
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Class holds all the data serialized from the XML file
        /// </summary>
        [XmlRootAttribute("BEC_ADSSettings")]
        public class CBEC_ADSSettings
        {
            /// <summary>
            /// The element names must match the tags in the XML file, or those values deserialize
            /// as 0.
            /// </summary>
            [XmlElement("MaxSymbolCount")]
            public int MaxSymbolCount;

            [XmlElement("MaxEXTFileSize")]
            public uint MaxEXTFileSize;
        }
    }
}
