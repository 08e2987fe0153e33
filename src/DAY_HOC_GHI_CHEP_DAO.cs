/*
 * Reads and edits a language-specific XML file of BUOC step entries, each holding a title, content
 * and image path in three child elements. The constructor resolves that file's path once from the
 * shared CO_SO_DU_LIEU.xml index. Every public method then reloads the file from disk and works on
 * the in-memory document, and the writers save it back. Steps are found by their Stt attribute
 * through GetNode. Writers return 1 on success and 0 on any caught exception.
 */
using System;
using System.Xml;
using System.Data;
using DTO;

namespace DAO
{
    public class DAY_HOC_GHI_CHEP_DAO
    {
        /// <summary>
        /// Key matched against each DU_LIEU entry's Ten attribute in the index file to pick this
        /// class's data files.
        /// </summary>
        string field = "DAYHOCGHICHEP";
        /// <summary>
        /// Stays empty if the constructor finds no entry for the requested language, so later Load
        /// calls on it throw.
        /// </summary>
        string fileName = String.Empty;
        public DAY_HOC_GHI_CHEP_DAO(string maNgonNgu)
        {
            string path = AppDomain.CurrentDomain.BaseDirectory;
            XmlDocument xmlDocument = new XmlDocument();
            string fullFileName = path + THONG_TIN_TOAN_CUC.pathDatabase + "//CO_SO_DU_LIEU.xml";
            xmlDocument.Load(fullFileName);
            XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("DU_LIEU");
            foreach (XmlNode node in xmlNodeList)
            {
                // Within the matching DU_LIEU, each child is checked for the language code; there
                // is no break, so the last matching child decides fileName.
                if (field == node.Attributes["Ten"].Value)
                {
                    foreach (XmlElement element in node.ChildNodes)
                    {
                        if (element.Attributes["NgonNgu"].Value == maNgonNgu)
                        {
                            this.fileName = path + THONG_TIN_TOAN_CUC.pathDatabase + "//" + element.Attributes["DuongDan"].Value;
                        }
                    }
                }
            }
        }

        #region Day Hoc Ghi Chep
        public DataTable getAllDAYHOCGHICHEP_DAO()
        {
            XmlDocument xmlDoc = new XmlDocument();
            // Load sits outside the try, so a missing or malformed file reaches the caller as an
            // exception instead of a null result.
            xmlDoc.Load(this.fileName);
            DataTable dataTable = new DataTable();
            try
            {
                dataTable.Columns.Add("Stt", typeof(int));
                dataTable.Columns.Add("TuaDe", typeof(string));
                dataTable.Columns.Add("NoiDung", typeof(string));
                dataTable.Columns.Add("DuongDan", typeof(string));
                XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("BUOC");
                foreach (XmlNode node in xmlNodeList)
                {
                    // Children are read by position, relying on the TUA_DE, NOI_DUNG, HINH_ANH
                    // order that InsertNewNode writes. The Stt text is converted into the int
                    // column, so a non-numeric Stt throws and the method returns null. Because
                    // GetElementsByTagName searches the whole document, steps from both containers
                    // end up in one table with nothing marking their container.
                    dataTable.Rows.Add
                           (
                          node.Attributes["Stt"].Value,
                          node.ChildNodes.Item(0).Attributes["TuaDe"].Value,
                          node.ChildNodes.Item(1).Attributes["Nd"].Value,
                          node.ChildNodes.Item(2).Attributes["DuongDan"].Value
                           );
                }
                return dataTable;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        


        // Tạo node mới
        private XmlElement InsertNewNode(XmlDocument xmlDocument, DAY_HOC_GHI_CHEP_DTO Object)
        {
            // Builds a detached BUOC element; the child order set here is what
            // getAllDAYHOCGHICHEP_DAO and update_DAO read by index.
            XmlElement buocElement = xmlDocument.CreateElement("BUOC");
            buocElement.SetAttribute("Stt", Object.Stt.ToString());

            XmlElement tuaDeElement = xmlDocument.CreateElement("TUA_DE"); 
            tuaDeElement.SetAttribute("TuaDe", Object.Tuade);
            buocElement.AppendChild(tuaDeElement);

            XmlElement noiDungElement = xmlDocument.CreateElement("NOI_DUNG");
            noiDungElement.SetAttribute("Nd", Object.Noidung);
            buocElement.AppendChild(noiDungElement);

            XmlElement hinhAnhElement = xmlDocument.CreateElement("HINH_ANH");
            hinhAnhElement.SetAttribute("DuongDan", Object.Duongdan);
            buocElement.AppendChild(hinhAnhElement);

            return buocElement;
        }

        //Lấy thẻ trong xmlnodelist (Ham Support)
        private XmlNode GetNode(XmlNodeList xmlNodeList, string xmlAttributeName, string xmlAttributeValue)
        {
            XmlNode node = null;
            foreach (XmlNode tempNode in xmlNodeList)
            {
                // The first match wins, so with duplicate values only the earliest node in
                // document order is found. Null means nothing matched, and a node lacking the
                // attribute throws here.
                if (tempNode.Attributes[xmlAttributeName].Value == xmlAttributeValue)
                {
                    node = tempNode;
                    break;
                }
            }
            return node;
        }

        //Phương thức thêm
        public int insert_DAO(DAY_HOC_GHI_CHEP_DTO Object)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(this.fileName);

                XmlElement newElement = InsertNewNode(xmlDoc, Object);

                XmlNodeList xmlNodeList = null;
                XmlNode xmlNode = null;
                // Loaighichep picks the target container; any other value leaves xmlNode null, so
                // the insert below throws and the method returns 0.
                switch (Object.Loaighichep)
                {
                    case "GHI_CHEP_BAN_CO":
                        {
                            xmlNodeList = xmlDoc.GetElementsByTagName("GHI_CHEP_BAN_CO");
                            // Only the first element with that tag receives new steps.
                            xmlNode = xmlNodeList.Item(0);
                            break;
                        }
                    case "GHI_CHEP_NUOC_DI":
                        {
                            xmlNodeList = xmlDoc.GetElementsByTagName("GHI_CHEP_NUOC_DI");
                            xmlNode = xmlNodeList.Item(0);
                            break;
                        }
                    default: break;
                }

                // Appends after the last child. For an empty container LastChild is null, and
                // InsertAfter then places the node at the start, which is its only position. Stt
                // is not checked against existing steps.
                xmlNode.InsertAfter(newElement, xmlNode.LastChild);

                xmlDoc.Save(this.fileName);

                return 1;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 0;
            }
        }
        
        public int update_DAO(DAY_HOC_GHI_CHEP_DTO Object)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(this.fileName);
                XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("BUOC");
                // Stt is compared as text, so 3 matches "3" but not "03". A missing step leaves
                // xmlnode null, the next line throws, and the method returns 0.
                XmlNode xmlnode = GetNode(xmlNodeList, "Stt", Object.Stt.ToString());
                // Only the three child attributes change; the step's Stt and its container stay as
                // they are.
                xmlnode.ChildNodes.Item(0).Attributes["TuaDe"].Value = Object.Tuade;
                xmlnode.ChildNodes.Item(1).Attributes["Nd"].Value = Object.Noidung;
                xmlnode.ChildNodes.Item(2).Attributes["DuongDan"].Value = Object.Duongdan;

                xmlDocument.Save(this.fileName);
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public int delete_DAO(DAY_HOC_GHI_CHEP_DTO Object)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(this.fileName);
                XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("BUOC");
                XmlNode xmlnode = GetNode(xmlNodeList, "Stt", Object.Stt.ToString());
                XmlNode parentNode = xmlnode.ParentNode;
                // Both branches remove the node from its own parent, so the step leaves whichever
                // container holds it.
                if (parentNode.ParentNode.Name == "DAY_HOC_GHI_CHEP") parentNode.RemoveChild(xmlnode);
                else parentNode.RemoveChild(xmlnode);

                xmlDocument.Save(this.fileName);
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        #endregion
    }
}
