/*
 * Stores history articles as encrypted BAI_VIET elements, split under a VN element and a TG
 * element in one language-specific XML file. The constructor resolves that file from the
 * CO_SO_DU_LIEU.xml catalog in the same way as the user DAO. Each operation reloads the file,
 * changes the document and saves it back. New IDs and node lookup come from GLOBAL_METHOD, which
 * receives the same file path or node list.
 */
using System;
using DTO;
using System.Xml;
using System.Data;
using EncryptAndDecrypt;

namespace DAO
{
    public class LICH_SU_DAO
    {
        /// <summary>
        /// Catalog Ten value for this data; it contains a space and must match the catalog text
        /// exactly.
        /// </summary>
        private string field = "LICH SU";

        /// <summary>
        /// Path of the article file; it stays empty if the catalog has no entry for this field and
        /// language.
        /// </summary>
        private string fileName = string.Empty;

        public LICH_SU_DAO(string maNgonNgu)
        {
            string folderName = AppDomain.CurrentDomain.BaseDirectory;

            XmlDocument doc = new XmlDocument();

            string DatabaseFileName = folderName + THONG_TIN_TOAN_CUC.pathDatabase + "//CO_SO_DU_LIEU.xml";
            doc.Load(DatabaseFileName);
            foreach (XmlNode node in doc.GetElementsByTagName("DU_LIEU"))
            {
                if (node.Attributes["Ten"].Value == field)
                {
                    foreach (XmlElement ele in node.ChildNodes)
                    {
                        if (ele.Attributes["NgonNgu"].Value == maNgonNgu)
                        {
                            // Builds the same base directory + pathDatabase + "//" + DuongDan
                            // shape as the user DAO; the last matching catalog child wins.
                            fileName = string.Format(@"{0}{1}//{2}", folderName,
                                THONG_TIN_TOAN_CUC.pathDatabase, ele.Attributes["DuongDan"].Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds an unattached BAI_VIET element with encrypted MaSo, TuaDe (taken from Ten) and
        /// LinkHTML.
        /// </summary>
        private XmlElement InsertNewNode(XmlDocument xmlDocument, LICH_SU_DTO Object)
        {
            XmlElement newNode = xmlDocument.CreateElement("BAI_VIET");

            newNode.SetAttribute("MaSo", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.MaSo));
            newNode.SetAttribute("TuaDe", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Ten));
            newNode.SetAttribute("LinkHTML", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.LinkHTML));

            return newNode;
        }


        /// <summary>
        /// Assigns a new MaSo, then appends the article under the section chosen by Object.NgonNgu
        /// and saves. It returns 1 on success and 0 on any exception.
        /// </summary>
        public int insert_DAO(LICH_SU_DTO Object)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(fileName);
                // The ID is written back into the caller's DTO before the node is built, so the
                // caller sees the new MaSo even if a later step fails.
                Object.MaSo = GLOBAL_METHOD.getNewID(fileName, "MaSo", "BAI_VIET");
                XmlElement newNode = InsertNewNode(doc, Object);
                XmlNodeList list = null;
                XmlNode node = null;
                switch (Object.NgonNgu)
                {
                    case "VN":
                        list = doc.GetElementsByTagName("VN");
                        node = list.Item(0);
                        break;
                    // The language code "GL" maps to the TG element. Any code other than "VN" or
                    // "GL" leaves node null, so InsertAfter throws and the method returns 0.
                    case "GL":
                        list = doc.GetElementsByTagName("TG");
                        node = list.Item(0);
                        break;
                }
                node.InsertAfter(newNode, node.LastChild);
                doc.Save(fileName);
                return 1;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 0;
            }
        }


        /// <summary>
        /// Returns a row for every BAI_VIET element with decrypted fields. The DuongDan column
        /// holds LinkHTML, and the Loai column is a label derived from the parent element.
        /// </summary>
        public DataTable getAllBaiViet_DAO()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            DataTable table = new DataTable();
            try
            {
                table.Columns.Add("MaSo", typeof(string));
                table.Columns.Add("TuaDe", typeof(string));
                table.Columns.Add("DuongDan", typeof(string));
                table.Columns.Add("Loai", typeof(string));
                foreach (XmlNode ele in doc.GetElementsByTagName("BAI_VIET"))
                {
                    // Only a direct VN parent yields "Việt Nam"; articles under any other parent
                    // are labelled "Thế Giới".
                    if (ele.ParentNode.Name == "VN")
                        table.Rows.Add(new object[]
                        {
                            EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["MaSo"].Value),
                            EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["TuaDe"].Value),
                            EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["LinkHTML"].Value),
                            "Việt Nam"
                        });

                    else
                        table.Rows.Add(new object[]
                        {
                            EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["MaSo"].Value),
                            EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["TuaDe"].Value),
                            EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["LinkHTML"].Value),
                            "Thế Giới"
                        });
                }
               
                return table;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Changes only TuaDe and LinkHTML of the article with a matching MaSo. If nothing matches,
        /// node is null, the exception is caught and 0 is returned without saving.
        /// </summary>
        public int update_DAO(LICH_SU_DTO Object)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(fileName);
                XmlNodeList list = doc.GetElementsByTagName("BAI_VIET");
                XmlNode node = GLOBAL_METHOD.GetNode(list, "MaSo", Object.MaSo);

                node.Attributes["TuaDe"].Value = EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Ten);
                node.Attributes["LinkHTML"].Value = EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.LinkHTML);
                doc.Save(fileName);
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Removes the article with a matching MaSo from its direct parent and saves the file. It
        /// returns 0 when none matches or when any step throws.
        /// </summary>
        public int delete_DAO(LICH_SU_DTO Object)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(fileName);
                XmlNodeList list = doc.GetElementsByTagName("BAI_VIET");
                XmlNode node = GLOBAL_METHOD.GetNode(list, "MaSo", Object.MaSo);
                XmlNode ParentNode = node.ParentNode;
                if (ParentNode.ParentNode.Name == "VN")
                    ParentNode.RemoveChild(node);
                else
                    ParentNode.RemoveChild(node);

                doc.Save(fileName);
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
