/*
 * Stores, lists, edits and deletes per-piece lesson steps in an XML data file whose path depends
 * on the language code. The constructor resolves that path once. Each public method then loads the
 * whole file, changes or reads it in memory, and saves it back. The file holds QUAN_CO elements,
 * each with one or more BUOC children. Every attribute and text value goes through
 * EncryptAndDecrypt on the way in and out. Readers pick a step's fields by child position, so the
 * TUA_DE, NOI_DUNG, HINH_ANH order written by InsertNewNode must hold.
 */
using System;
using System.Linq;
using System.Xml;
using DTO;
using System.Data;


namespace DAO
{
    public class DAY_HOC_DI_QUAN_DAO
    {

        /// <summary>
        /// Key compared with the Ten attribute of DU_LIEU entries in the index file to pick this
        /// class's data file.
        /// </summary>
        String field = "DAY_HOC_DI_QUAN";
        /// <summary>
        /// Absolute path of the data file; if the index has no entry for this key and language it
        /// stays empty, and every later Load fails.
        /// </summary>
        String fileName = string.Empty;

        /// <summary>
        /// Reads CO_SO_DU_LIEU.xml under the database folder and builds fileName from the DuongDan
        /// attribute of the DU_LIEU child whose NgonNgu equals maNgonNgu.
        /// </summary>
        public DAY_HOC_DI_QUAN_DAO(string maNgonNgu)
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
                        // No break here, so if several children share the language code the last
                        // one wins.
                        if (xmlElement.Attributes["NgonNgu"].Value == maNgonNgu)
                        {
                            fileName = string.Format("{0}{1}//{2}",myPath,THONG_TIN_TOAN_CUC.pathDatabase,xmlElement.Attributes["DuongDan"].Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a detached BUOC element with an encrypted STT attribute and three children in
        /// fixed order; getAllBaiViet_DAO and update_DAO read them back as ChildNodes[0], [1] and
        /// [2].
        /// </summary>
        private XmlElement InsertNewNode(XmlDocument xmlDocument, DAY_HOC_DI_QUAN_DTO Object)
        {
            XmlElement buocElement = xmlDocument.CreateElement("BUOC");
            buocElement.SetAttribute("STT", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Buoc));
            XmlElement TuaDeElement = xmlDocument.CreateElement("TUA_DE");
            // InnerXml parses the assigned string as markup rather than escaping it.
            TuaDeElement.InnerXml = EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.TuaDe);
            buocElement.AppendChild(TuaDeElement);
            XmlElement noiDungElement = xmlDocument.CreateElement("NOI_DUNG");
            noiDungElement.InnerXml = EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.NoiDung);
            buocElement.AppendChild(noiDungElement);
            XmlElement HinhAnhElement = xmlDocument.CreateElement("HINH_ANH");
            HinhAnhElement.InnerXml = EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.LinkHinhAnh);
            buocElement.AppendChild(HinhAnhElement);
            return buocElement;
        }
        /// <summary>
        /// Returns the first QUAN_CO whose decrypted Ten matches m_ten ignoring case, or null;
        /// update_DAO and delete_DAO instead use GLOBAL_METHOD.GetNode, which compares exactly.
        /// </summary>
        public XmlNode ExistNodeQuanCo(XmlDocument xmlDocument, string m_ten)
        {
            XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("QUAN_CO");
            foreach (XmlNode xmlnode in xmlNodeList)
            {
                if (EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlnode.Attributes["Ten"].Value).ToLower() == m_ten.ToLower())
                {
                    return xmlnode;
                }
            }
            return null;
        }
        /// <summary>
        /// Adds one step, creating the QUAN_CO entry when no piece with that name exists yet;
        /// returns 1 on success and 0 after writing any exception message to the console.
        /// </summary>
        public int insert_DAO(DAY_HOC_DI_QUAN_DTO Object)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(fileName);

                XmlElement buocElement = InsertNewNode(xmlDocument, Object);
                XmlNode xmlOldNode = ExistNodeQuanCo(xmlDocument, Object.TenQuanCo);
                if (xmlOldNode == null)
                {
                    XmlElement xmlElement = xmlDocument.CreateElement("QUAN_CO");
                    xmlElement.SetAttribute("Ten", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.TenQuanCo));
                    xmlElement.AppendChild(buocElement);
                    // LastChild of the document is its last top-level node, normally the root
                    // element, so new pieces go after the existing ones.
                    xmlDocument.LastChild.AppendChild(xmlElement);
                }
                else
                {
                    xmlOldNode.AppendChild(buocElement);
                }
                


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
        /// Flattens every BUOC in document order into one row with the parent piece name and the
        /// four decrypted step fields.
        /// </summary>
        public DataTable getAllBaiViet_DAO()
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            // Load sits outside the try, so a missing or malformed file throws to the caller
            // instead of returning null.
            xmlDocument.Load(fileName);
            DataTable bangCo_SoDuLieu = new DataTable();
            try
            {
                bangCo_SoDuLieu.Columns.Add("TenQuan", typeof(string));
                bangCo_SoDuLieu.Columns.Add("Buoc", typeof(string));
                bangCo_SoDuLieu.Columns.Add("TuaDe", typeof(string));
                bangCo_SoDuLieu.Columns.Add("NoiDung", typeof(string));
                bangCo_SoDuLieu.Columns.Add("HinhAnh", typeof(string));
                XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("BUOC");
                foreach (XmlNode xmlNode in xmlNodeList)
                {
                    bangCo_SoDuLieu.Rows.Add(
                        EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlNode.ParentNode.Attributes["Ten"].Value),
                        EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlNode.Attributes["STT"].Value),
                        EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlNode.ChildNodes[0].InnerXml),
                        EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlNode.ChildNodes[1].InnerXml),
                        EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlNode.ChildNodes[2].InnerXml)
                        );
                }
                return bangCo_SoDuLieu;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Finds the piece by the old name, renames it, and rewrites every step whose decrypted STT
        /// equals the old step number; returns 0 if anything throws, including a piece that is not
        /// found.
        /// </summary>
        public int update_DAO(DAY_HOC_DI_QUAN_DTO ObjectNew, DAY_HOC_DI_QUAN_DTO ObjectOld)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(fileName);
                XmlNodeList qc = xmlDocument.GetElementsByTagName("QUAN_CO");
                XmlNode qcNode = GLOBAL_METHOD.GetNode(qc, "Ten", ObjectOld.TenQuanCo);
                // The rename is applied even when no step matches ObjectOld.Buoc.
                qcNode.Attributes["Ten"].Value = EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(ObjectNew.TenQuanCo);

                XmlNodeList buoc = qcNode.ChildNodes;
                // No break, so duplicate step numbers under one piece are all overwritten.
                foreach (XmlNode xmlnode in buoc)
                {
                    if (EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlnode.Attributes["STT"].Value)
                        == ObjectOld.Buoc)
                    {
                        xmlnode.Attributes["STT"].Value = EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(ObjectNew.Buoc);
                        xmlnode.ChildNodes[0].InnerXml = EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(ObjectNew.TuaDe);
                        xmlnode.ChildNodes[1].InnerXml = EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(ObjectNew.NoiDung);
                        xmlnode.ChildNodes[2].InnerXml = EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(ObjectNew.LinkHinhAnh);
                    }
                }
                xmlDocument.Save(fileName);
                return 1;
            }
            catch
            {
                return 0;
            }
        }
        
        
        /// <summary>
        /// Removes a step by piece name and step number, or the whole piece if it has one step or
        /// none.
        /// </summary>
        public int delete_DAO(DAY_HOC_DI_QUAN_DTO Object)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(fileName);
                XmlNodeList qc = xmlDocument.GetElementsByTagName("QUAN_CO");
                XmlNode qcNode = GLOBAL_METHOD.GetNode(qc, "Ten", Object.TenQuanCo);
                XmlNode qcParent = qcNode.ParentNode;
                // With one child left the piece is removed without checking that child's STT, so a
                // non-matching step number still deletes it.
                if (qcNode.ChildNodes.Count <= 1)
                {
                    qcParent.RemoveChild(qcNode);
                }
                else
                {
                    XmlNodeList buoc = qcNode.ChildNodes;
                    // ToList copies the live ChildNodes list first, so removing nodes does not
                    // disturb the loop.
                    foreach (XmlNode xmlnode in buoc.Cast<XmlNode>().ToList())
                    {
                        if (EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlnode.Attributes["STT"].Value)
                            == Object.Buoc)
                        {
                            qcNode.RemoveChild(xmlnode);
                        }
                    }
                }
                // Saves and returns 1 even if no step matched.
                xmlDocument.Save(fileName);
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
