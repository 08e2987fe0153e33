/*
 * Reads and writes program settings in a per-language XML data file located through the same
 * CO_SO_DU_LIEU.xml index. The file has THIET_LAP sections: the first holds NGUOI_DUNG entries
 * (user id with NGON_NGU, SKIN and FULLSCR children), and the second holds HE_THONG entries with
 * one DIEM_TRU child. Insert builds the element in InsertNewNodeNguoidung and places it by
 * Loaithietlap. The readers and update_DAO pick children by position and attributes by name, which
 * depends on that layout. Update and delete locate a user through the private GetNode by decrypted
 * MaNguoiDung.
 */
using System;
using System.Xml;
using DTO;
using System.Data;
using EncryptAndDecrypt;

namespace DAO
{
    public class THONG_SO_CHUONG_TRINH_DAO
    {
        /// <summary>
        /// Key matched against the Ten attribute of DU_LIEU entries in the index file.
        /// </summary>
        String field = "THONGSOCHUONGTRINH";
        /// <summary>
        /// Resolved data file path; stays empty when the index has no matching entry, making every
        /// Load fail.
        /// </summary>
        String fileName = string.Empty;

        /// <summary>
        /// Same lookup as the other DAO classes: the DU_LIEU entry named by field, then its child
        /// whose NgonNgu equals maNgonNgu, last match winning.
        /// </summary>
        public THONG_SO_CHUONG_TRINH_DAO(string maNgonNgu)
        {
            string myPath = AppDomain.CurrentDomain.BaseDirectory;
            XmlDocument thongtinDocument = new XmlDocument();
            thongtinDocument.XmlResolver = null;
            string filePath = myPath + THONG_TIN_TOAN_CUC.pathDatabase + "//CO_SO_DU_LIEU.xml";
            thongtinDocument.Load(filePath);
            XmlNodeList xmlNodeList = thongtinDocument.GetElementsByTagName("DU_LIEU");
            foreach (XmlNode xmlNode in xmlNodeList)
            {
                if (field == xmlNode.Attributes["Ten"].Value)
                {
                    foreach (XmlElement xmlElement in xmlNode.ChildNodes)
                    {
                        if (xmlElement.Attributes["NgonNgu"].Value == maNgonNgu)
                        {
                            fileName = myPath + THONG_TIN_TOAN_CUC.pathDatabase + "//" + xmlElement.Attributes["DuongDan"].Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a NGUOI_DUNG element when Loaithietlap is "NGUOI_DUNG" and a HE_THONG element for
        /// any other value.
        /// </summary>
        private XmlElement InsertNewNodeNguoidung(XmlDocument xmlDocument, THONG_SO_CHUONG_TRINH_DTO Object)
        {
            XmlElement writeElement;
            if (Object.Loaithietlap == "NGUOI_DUNG")
            {
                writeElement = xmlDocument.CreateElement("NGUOI_DUNG");
                XmlElement NgonnguElement = xmlDocument.CreateElement("NGON_NGU");
                XmlElement SkinElement = xmlDocument.CreateElement("SKIN");
                XmlElement fullScr = xmlDocument.CreateElement("FULLSCR");
                writeElement.SetAttribute("MaNguoiDung", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Manguoidung));
                NgonnguElement.SetAttribute("MaNgonNgu", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Mangonngu));
                SkinElement.SetAttribute("MaSkin", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Maskin.ToString()));
                fullScr.SetAttribute("GiaTri", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Giatri.ToString()));
                // On the empty element LastChild is null, and InsertAfter with a null reference
                // inserts at the start; each later call appends after the previous one, giving
                // NGON_NGU, SKIN, FULLSCR in that order.
                writeElement.InsertAfter(NgonnguElement, writeElement.LastChild);
                writeElement.InsertAfter(SkinElement, writeElement.LastChild);
                writeElement.InsertAfter(fullScr, writeElement.LastChild);
            }
            else
            {
                writeElement = xmlDocument.CreateElement("HE_THONG");
                XmlElement DiemtruElement = xmlDocument.CreateElement("DIEM_TRU");
                DiemtruElement.SetAttribute("DiSai", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Disai.ToString()));
                DiemtruElement.SetAttribute("GoiY", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Goiy));
                writeElement.InsertAfter(DiemtruElement, writeElement.LastChild);

            }
            return writeElement;
        }
        /// <summary>
        /// Builds only the HE_THONG form, matching the else branch of InsertNewNodeNguoidung.
        /// </summary>
        private XmlElement InsertNewNodeHethong(XmlDocument xmlDocument, THONG_SO_CHUONG_TRINH_DTO Object)
        {
            XmlElement writeElement = xmlDocument.CreateElement("HE_THONG");
            XmlElement DiemtruElement = xmlDocument.CreateElement("DIEM_TRU");
            DiemtruElement.SetAttribute("DiSai", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Disai.ToString()));
            DiemtruElement.SetAttribute("GoiY", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Goiy));

            writeElement.InsertAfter(DiemtruElement, writeElement.LastChild);
            return writeElement;
        }
        /// <summary>
        /// Appends a user or system settings entry to its THIET_LAP section and saves the file;
        /// returns 1 on success and 0 after logging any exception.
        /// </summary>
        public int insert_DAO(THONG_SO_CHUONG_TRINH_DTO Object)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(fileName);
                XmlElement writeElement = InsertNewNodeNguoidung(xmlDocument, Object);

                XmlNodeList thongsoNodeList = null;
                XmlNode thongsoNode = null;
                // "NGUOI_DUNG" targets the first THIET_LAP element and "HE_THONG" the second; any
                // other value leaves thongsoNode null, so the call below throws and the method
                // returns 0.
                switch (Object.Loaithietlap)
                {
                    case "NGUOI_DUNG":
                        thongsoNodeList = xmlDocument.GetElementsByTagName("THIET_LAP");
                        thongsoNode = thongsoNodeList.Item(0);
                        break;
                    case "HE_THONG":
                        thongsoNodeList = xmlDocument.GetElementsByTagName("THIET_LAP");
                        thongsoNode = thongsoNodeList.Item(1);
                        break;
                }
               
                // Appends after the section's current last child, keeping existing entries in
                // order.
                thongsoNode.InsertAfter(writeElement, thongsoNode.LastChild);
                xmlDocument.Save(fileName);

                return 1;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// One row per NGUOI_DUNG element with the decrypted user id, language, skin and
        /// full-screen value; Load throws to the caller, while errors during reading return null.
        /// </summary>
        public DataTable getAllTHIETLAPNGUOIDUNG_DAO()
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(fileName);
            DataTable thongtinTable = new DataTable();
            try
            {
                thongtinTable.Columns.Add("MaNguoiDung", typeof(string));
                thongtinTable.Columns.Add("MaNgonNgu", typeof(string));
                thongtinTable.Columns.Add("MaSkin", typeof(string));
                thongtinTable.Columns.Add("GiaTri", typeof(string));

                XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("NGUOI_DUNG");
                foreach (XmlNode xmlNode in xmlNodeList)
                {
                    // Children are read by position 0, 1 and 2, the order InsertNewNodeNguoidung
                    // writes them.
                    thongtinTable.Rows.Add(
                        EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlNode.Attributes["MaNguoiDung"].Value),
                        EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlNode.ChildNodes.Item(0).Attributes["MaNgonNgu"].Value),
                        EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlNode.ChildNodes.Item(1).Attributes["MaSkin"].Value),
                        EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlNode.ChildNodes.Item(2).Attributes["GiaTri"].Value));
                }
                return thongtinTable;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }
        /// <summary>
        /// One row per HE_THONG element, with the decrypted DiSai and GoiY values.
        /// </summary>
        public DataTable getAllTHIETLAPHETHONG_DAO()
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(fileName);
            DataTable thongtinTable = new DataTable();
            try
            {
                thongtinTable.Columns.Add("DiSai", typeof(string));
                thongtinTable.Columns.Add("GoiY", typeof(string));

                XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("HE_THONG");
                foreach (XmlNode xmlNode in xmlNodeList)
                {
                    // Both values come from the first child, DIEM_TRU, which carries the two
                    // attributes.
                    thongtinTable.Rows.Add(
                        EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlNode.ChildNodes.Item(0).Attributes["DiSai"].Value),
                        EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlNode.ChildNodes.Item(0).Attributes["GoiY"].Value));
                }
                return thongtinTable;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }
        // get thong so he thong
        public THONG_SO_CHUONG_TRINH_DTO getThongSo_HeThongByUserID(string id)
        {
            XmlDocument thongtinDocument = new XmlDocument();
            thongtinDocument.Load(fileName);
            // Only language, skin and user id are set; Giatri and the system fields keep their
            // default values.
            THONG_SO_CHUONG_TRINH_DTO thongsoObject = new THONG_SO_CHUONG_TRINH_DTO();

            try
            {
                // XmlDocument.GetElementById finds only attributes declared as ID in a DTD; if
                // nothing matches it returns null, the next line throws, and the method returns
                // null.
                XmlElement xmlElement = thongtinDocument.GetElementById(EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(id));
                thongsoObject.Mangonngu = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlElement.ChildNodes[0].Attributes["MaNgonNgu"].Value);
                thongsoObject.Maskin = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlElement.ChildNodes[1].Attributes["MaSkin"].Value);
                thongsoObject.Manguoidung = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlElement.Attributes["MaNguoiDung"].Value);

                return thongsoObject;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }
        //udpate cap nhat
        public int update_DAO(THONG_SO_CHUONG_TRINH_DTO Object)
        {
            // Changes only the language and skin of the first user whose decrypted MaNguoiDung
            // matches; FULLSCR is left as stored. Returns 0 if the user is missing or anything
            // else throws.
            try
            {
                XmlDocument thongsoDocument = new XmlDocument();
                thongsoDocument.XmlResolver = null;
                thongsoDocument.Load(fileName);
                XmlNodeList thongsoNodeList = thongsoDocument.GetElementsByTagName("NGUOI_DUNG");
                XmlNode thongsoNode = GetNode(thongsoNodeList, "MaNguoiDung", Object.Manguoidung);

                thongsoNode.ChildNodes[0].Attributes["MaNgonNgu"].Value = EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Mangonngu);
                thongsoNode.ChildNodes[1].Attributes["MaSkin"].Value = EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Maskin);
                thongsoDocument.Save(fileName);
                return 1;
            }
            catch
            {
                return 0;
            }
        }


        /// <summary>
        /// Removes the first NGUOI_DUNG whose decrypted id matches from its parent and saves;
        /// returns 0 if no user matches.
        /// </summary>
        public int delete_DAO(THONG_SO_CHUONG_TRINH_DTO Object)
        {
            try
            {
                XmlDocument thongsoDocument = new XmlDocument();
                thongsoDocument.XmlResolver = null;
                thongsoDocument.Load(fileName);
                XmlNodeList thongsoNodeList = thongsoDocument.GetElementsByTagName("NGUOI_DUNG");
                XmlNode thongsoNode = GetNode(thongsoNodeList, "MaNguoiDung", Object.Manguoidung);
                XmlNode thongsoparentNode = thongsoNode.ParentNode;
                if (thongsoparentNode.ParentNode.Name == "THIET_LAP")
                    thongsoparentNode.RemoveChild(thongsoNode);
                else
                    thongsoparentNode.RemoveChild(thongsoNode);
                thongsoDocument.Save(fileName);
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Linear search that returns the first node whose decrypted attribute equals the value
        /// exactly, or null when none match.
        /// </summary>
        private XmlNode GetNode(XmlNodeList xmlNodeList, string xmlAttributeName, string xmlAttributeValue)
        {
            XmlNode node = null;
            foreach (XmlNode xmlnode in xmlNodeList)
            {
                if (EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlnode.Attributes[xmlAttributeName].Value) == xmlAttributeValue)
                {
                    node = xmlnode;
                    break;
                }
            }
            return node;
        }
    }
}
