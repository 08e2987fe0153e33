/*
 * Manages board skin entries in a language-specific XML file. Each SKIN holds its code, name and
 * thumbnail, plus a BANCO board image and a DS_HA_QUANCO list of piece images. The constructor
 * resolves the file path from the CO_SO_DU_LIEU.xml index, and each public method then reloads the
 * file, with writers saving it back. Every stored attribute goes through
 * EncryptAndDecrypt.EncryptString on write and DecryptString on read, so lookups compare
 * transformed values rather than raw text. Writes return 1 on success and 0 on any caught
 * exception, and reads return null.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Data;
using DTO;

namespace DAO
{
    public class GIAO_DIEN_BAN_CO_DAO
    {
        /// <summary>
        /// Key matched against each DU_LIEU entry's Ten attribute in the index file to pick this
        /// class's data files.
        /// </summary>
        string field = "GIAODIENBANCO";
        /// <summary>
        /// Stays empty when no entry matches the language, so every later Load on it throws.
        /// </summary>
        string fileName = String.Empty;
        public GIAO_DIEN_BAN_CO_DAO(string maNgonNgu)
        {
            string path = AppDomain.CurrentDomain.BaseDirectory;
            XmlDocument xmlDocument = new XmlDocument();
            string fullFileName = path + THONG_TIN_TOAN_CUC.pathDatabase + "//CO_SO_DU_LIEU.xml";
            xmlDocument.Load(fullFileName);
            XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("DU_LIEU");
            foreach (XmlNode node in xmlNodeList)
            {
                if (field == node.Attributes["Ten"].Value)
                {
                    foreach (XmlElement element in node.ChildNodes)
                    {
                        // There is no break, so if several children carry the same language code
                        // the last one sets fileName.
                        if (element.Attributes["NgonNgu"].Value == maNgonNgu)
                        {
                            this.fileName = path + THONG_TIN_TOAN_CUC.pathDatabase + "//" + element.Attributes["DuongDan"].Value;
                        }
                    }
                }
            }
        }
        #region SUPPORT


        // Tạo node mới
        private XmlElement InsertNewNode(XmlDocument xmlDocument, GIAO_DIEN_BAN_CO_DTO Object)
        {
            #region
            // The two lists are paired by index: entry i of maQuanCo is stored with entry i of
            // hinhAnh. Both must keep the same length and order, since the loop below runs to
            // maQuanCo.Count.
            List<string> maQuanCo = new List<string>();
            maQuanCo.Add("VT");
            maQuanCo.Add("HT");
            maQuanCo.Add("TT");
            maQuanCo.Add("MT");
            maQuanCo.Add("XT");
            maQuanCo.Add("CT");
            maQuanCo.Add("VD");
            maQuanCo.Add("HD");
            maQuanCo.Add("TD");
            maQuanCo.Add("MD");
            maQuanCo.Add("XD");
            maQuanCo.Add("CD");

            // The first six paths sit under QuanTrang and the last six under quanden, lining up
            // with the first and last six codes above.
            List<string> hinhAnh = new List<string>();
            hinhAnh.Add("QuanTrang/VT.jpg");
            hinhAnh.Add("QuanTrang/HT.jpg");
            hinhAnh.Add("QuanTrang/TT.jpg");
            hinhAnh.Add("QuanTrang/MT.jpg");
            hinhAnh.Add("QuanTrang/XT.jpg");
            hinhAnh.Add("QuanTrang/CT.jpg");
            hinhAnh.Add("quanden/VD.jpg");
            hinhAnh.Add("quanden/HD.jpg");
            hinhAnh.Add("quanden/TD.jpg");
            hinhAnh.Add("quanden/MD.jpg");
            hinhAnh.Add("quanden/XD.jpg");
            hinhAnh.Add("quanden/CD.jpg");
            #endregion

            XmlElement skinElement = xmlDocument.CreateElement("SKIN");
            // Each attribute is stored in its EncryptString form, and readers must call
            // DecryptString to get the value back.
            skinElement.SetAttribute("MaSkin", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Maskin));
            skinElement.SetAttribute("Ten", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Ten));
            skinElement.SetAttribute("Thumbnail", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Thumbnail));

            XmlElement banCoElement = xmlDocument.CreateElement("BANCO");
            // The stored board path is built from the skin name. For a DTO with Ten "A" and
            // Hinhbanco "b.png", the transformed form of Resources/A/BanCo/b.png is stored.
            banCoElement.SetAttribute("HinhBanCo", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString("Resources/" + Object.Ten +"/BanCo/" + Object.Hinhbanco));
            skinElement.AppendChild(banCoElement);

            XmlElement dsHaQuanCoElement = xmlDocument.CreateElement("DS_HA_QUANCO");
            for (int i = 0; i < maQuanCo.Count; i++)
            {
                XmlElement tempElement = xmlDocument.CreateElement("HA_QUANCO");
                tempElement.SetAttribute("MaQuanCo", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(maQuanCo[i]));
                // Piece paths follow the same pattern: with Ten "A", the first entry stores the
                // transformed form of Resources/A/QuanCo/QuanTrang/VT.jpg.
                tempElement.SetAttribute("HinhAnh", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString("Resources/" + Object.Ten + "/QuanCo/" + hinhAnh[i]));
                dsHaQuanCoElement.AppendChild(tempElement);
            }
            skinElement.AppendChild(dsHaQuanCoElement);

            return skinElement;
        }

        //Lấy thẻ trong xmlnodelist (Ham Support)
        private XmlNode GetNode(XmlNodeList xmlNodeList, string xmlAttributeName, string xmlAttributeValue)
        {
            XmlNode node = null;
            foreach (XmlNode tempNode in xmlNodeList)
            {
                // Each stored value is decrypted before comparing, so callers pass plain values.
                // The first match wins, and null means nothing matched.
                if (EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(tempNode.Attributes[xmlAttributeName].Value) == xmlAttributeValue)
                {
                    node = tempNode;
                    break;
                }
            }
            return node;
        }
        #endregion

        #region

        #region InsertGIAODIEN
        public int insert_DAO(GIAO_DIEN_BAN_CO_DTO Object)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(this.fileName);

                //tạo node mới
                XmlElement newElement = InsertNewNode(xmlDoc, Object);

                //Lấy ra thẻ cần thêm
                XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("DS_SKIN");

                //add node vào thẻ
                XmlNode xmlNode = xmlNodeList.Item(0);
                // Appends to the first DS_SKIN element only. MaSkin is not checked for duplicates,
                // so GetNode finds a repeated code only at its first occurrence.
                xmlNode.InsertAfter(newElement, xmlNode.LastChild);

                //lưu thay đổi
                xmlDoc.Save(this.fileName);
                return 1;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 0;
            }
        }
        #endregion






        //Select GIAO_DIEN_BAN_CO bằng mã skin
        public GIAO_DIEN_BAN_CO_DTO getGIAODIENid_DAO(string id)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // Load runs outside the try, so a file error reaches the caller as an exception rather
            // than a null result.
            xmlDocument.Load(this.fileName);
            GIAO_DIEN_BAN_CO_DTO Object = new GIAO_DIEN_BAN_CO_DTO();
            try
            {
                // GetElementById only finds elements whose attribute is declared as an ID type in
                // the document's DTD, and it searches for the encrypted id. When nothing matches,
                // the null result throws on the next line and the method returns null.
                XmlElement xmlElement = xmlDocument.GetElementById(EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(id));
                Object.Maskin = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlElement.Attributes["MaSkin"].Value);
                Object.Ten = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlElement.Attributes["Ten"].Value);
                Object.Thumbnail = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlElement.Attributes["Thumbnail"].Value);
                // Hinhbanco receives the full stored path, including the Resources/<name>/BanCo/
                // prefix added on insert, not the bare file name given to insert_DAO.
                Object.Hinhbanco = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlElement.ChildNodes.Item(0).Attributes["HinhBanCo"].Value);
                return Object;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        public DataTable getAllGIAODIEN_DAO()
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(this.fileName);
            DataTable dataTable = new DataTable();
            try
            {
                dataTable.Columns.Add("MaSkin", typeof(string));
                dataTable.Columns.Add("Ten", typeof(string));
                dataTable.Columns.Add("Thumbnail", typeof(string));
                dataTable.Columns.Add("HinhBanCo", typeof(string));
                dataTable.Columns.Add("HinhAnh", typeof(string));
                XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("SKIN");
                foreach (XmlNode node in xmlNodeList)
                {
                    // Child 0 is BANCO and child 1 is DS_HA_QUANCO, the order InsertNewNode
                    // writes. The HinhAnh column takes only the first piece image of each skin.
                    dataTable.Rows.Add
                           (
                           EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(node.Attributes["MaSkin"].Value),
                           EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(node.Attributes["Ten"].Value),
                           EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(node.Attributes["Thumbnail"].Value),
                           EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(node.ChildNodes.Item(0).Attributes["HinhBanCo"].Value),
                           EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(node.ChildNodes.Item(1).ChildNodes[0].Attributes["HinhAnh"].Value));
                }
                return dataTable;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        public int update_DAO(GIAO_DIEN_BAN_CO_DTO Object)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(this.fileName);

                XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("SKIN");
                // The skin is looked up by its plain MaSkin. A missing skin gives null, the next
                // line throws, and the method returns 0.
                XmlNode xmlnode = GetNode(xmlNodeList, "MaSkin", Object.Maskin);
                // Only Ten and Thumbnail change. The board and piece image paths keep the old name
                // in their Resources/<name>/ prefix.
                xmlnode.Attributes["Ten"].Value = EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Ten);
                xmlnode.Attributes["Thumbnail"].Value = EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Thumbnail);

                xmlDocument.Save(this.fileName);
                return 1;
            }
            catch
            {
                return 0;
            }
        }

        public int delete_DAO(GIAO_DIEN_BAN_CO_DTO Object)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(this.fileName);
                XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("SKIN");

                XmlNode xmlnode = GetNode(xmlNodeList, "MaSkin", Object.Maskin);
                XmlNode parentNode = xmlnode.ParentNode;
                // Both branches remove the SKIN from its own parent, so its board and piece image
                // entries go with it.
                if (parentNode.ParentNode.Name == "DS_SKIN") parentNode.RemoveChild(xmlnode);
                else parentNode.RemoveChild(xmlnode);

                xmlDocument.Save(this.fileName);
                return 1;
            }
            catch
            {
                return 0;
            }
        }

        #endregion
    }
}
