/*
 * Stores user accounts as XML elements whose attributes are run through EncryptString on write and
 * DecryptString on read. The constructor looks up the language-specific data file in the catalog
 * CO_SO_DU_LIEU.xml and keeps its path in fileName. Every other public method reloads that file
 * from disk and works on a fresh XmlDocument; insert, update and delete then save it back, so no
 * document state is kept between calls. Lookups scan NGUOI_DUNG elements and compare decrypted
 * values, with GetNode serving update and delete. Failures come back as 0, "-1" or null, except
 * that a failed Load in the read methods is thrown to the caller.
 */
using System;
using DTO;
using System.Xml;
using System.Data;
using EncryptAndDecrypt;

namespace DAO
{
    public class DANH_SACH_NGUOI_DUNG_DAO
    {
        /// <summary>
        /// Value of the Ten attribute that selects this class's DU_LIEU entry in the catalog file.
        /// </summary>
        private string field = "DANHSACHNGUOIDUNG";

        /// <summary>
        /// Full path of the user data file, set by the constructor; if the catalog has no matching
        /// entry it stays empty and every later Load fails.
        /// </summary>
        private string fileName = string.Empty;

        /// <summary>
        /// Resolves fileName from the catalog for one language code. Every DU_LIEU with a matching
        /// Ten is scanned, and every child whose NgonNgu equals maNgonNgu overwrites fileName, so
        /// the last match wins. The path is the base directory, then pathDatabase, then "//", then
        /// the DuongDan value.
        /// </summary>
        public DANH_SACH_NGUOI_DUNG_DAO(string maNgonNgu)
        {
            string folderName = AppDomain.CurrentDomain.BaseDirectory;

            XmlDocument doc = new XmlDocument();

            // The catalog sits in the same data folder as the files it lists; a missing or
            // malformed catalog throws out of the constructor.
            string DatabaseFileName = folderName + THONG_TIN_TOAN_CUC.pathDatabase + "//CO_SO_DU_LIEU.xml";
            doc.Load(DatabaseFileName);
            foreach (XmlNode node in doc.GetElementsByTagName("DU_LIEU"))
            {
                if (field == node.Attributes["Ten"].Value)
                {
                    // Each child is cast to XmlElement and must carry NgonNgu, so a comment or
                    // text node here, or a child without that attribute, throws.
                    foreach (XmlElement ele in node.ChildNodes)
                    {
                        if (ele.Attributes["NgonNgu"].Value == maNgonNgu)
                        {
                            fileName = folderName + THONG_TIN_TOAN_CUC.pathDatabase + "//" + ele.Attributes["DuongDan"].Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds an unattached NGUOI_DUNG element with every value encrypted. The element gets a
        /// KET_QUA child, which in turn gets a LUU_TRU child. The caller must attach the result to
        /// the same document that created it.
        /// </summary>
        private XmlElement InsertNewNode(XmlDocument xmlDocument, DANH_SACH_NGUOI_DUNG_DTO Object)
        {

            XmlElement newNode = xmlDocument.CreateElement("NGUOI_DUNG");

            newNode.SetAttribute("MaSo", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Maso));
            newNode.SetAttribute("NickName", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Nickname));
            newNode.SetAttribute("MatKhau", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Matkhau));
            newNode.SetAttribute("HoTen", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Hoten));
            // Dates and numbers are stored as their ToString text, so the readers' DateTime.Parse
            // and int.Parse only succeed if the text round-trips under the culture in use.
            newNode.SetAttribute("NgaySinh", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Ngaysinh.ToString()));
            newNode.SetAttribute("DiaChi", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Diachi));
            newNode.SetAttribute("Email", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Email));
            newNode.SetAttribute("DienThoai", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Dienthoai));
            newNode.SetAttribute("Lop", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Lop));
            newNode.SetAttribute("TongSoDiem", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Tongdiem.ToString()));
            newNode.SetAttribute("HinhDaiDien", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Hinhdaidien));

            XmlElement newNode_KETQUA = xmlDocument.CreateElement("KET_QUA");
            newNode_KETQUA.SetAttribute("MaSoBaiTap", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Masobaitap));
            newNode_KETQUA.SetAttribute("DaHoanThanh", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Dahoanthanh));
            newNode_KETQUA.SetAttribute("DiemSo", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Diemso.ToString()));
            newNode_KETQUA.SetAttribute("SoNuocDi", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Sonuocdi.ToString()));
            newNode_KETQUA.SetAttribute("SoGoiYSuDung", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Sogoiysudung.ToString()));
            newNode_KETQUA.SetAttribute("ThoiGianGiai", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Thoigiangiai.ToString()));

            XmlElement newNode_LUUTRU = xmlDocument.CreateElement("LUU_TRU");
            newNode_LUUTRU.SetAttribute("NuocDiLanTruoc", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Nuocdilantruoc));
            newNode_LUUTRU.SetAttribute("Bien", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Bien));

            // On a freshly created element LastChild is null, and InsertAfter with a null
            // reference node puts the new child first, making it the only child.
            newNode_KETQUA.InsertAfter(newNode_LUUTRU, newNode_KETQUA.LastChild);
            newNode.InsertAfter(newNode_KETQUA, newNode.LastChild);

            return newNode;
        }

        /// <summary>
        /// Appends the new user as the last child of the first DS_NGUOI_DUNG element and saves the
        /// file. It returns 1 on success. It returns 0 on any exception, including a file with no
        /// DS_NGUOI_DUNG, where node is null. No nickname or MaSo uniqueness check is made here;
        /// KiemTraDangky_DAO is the method that reports an existing nickname.
        /// </summary>
        public int insert_DAO(DANH_SACH_NGUOI_DUNG_DTO Object)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(fileName);
                XmlElement newNode = InsertNewNode(doc, Object);
                XmlNodeList list = doc.GetElementsByTagName("DS_NGUOI_DUNG");
                XmlNode node = list.Item(0);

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
        /// Returns the decrypted MaSo of the first NGUOI_DUNG whose decrypted NickName and MatKhau
        /// both equal the arguments. It returns "-1" when none matches or when a node lacks an
        /// attribute or fails to decrypt. Load sits outside the try, so a file that cannot be read
        /// throws instead.
        /// </summary>
        public string KiemTraDangNhap_DAO(string tendn, string pass)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            try
            {
                XmlNodeList list = doc.GetElementsByTagName("NGUOI_DUNG");
                foreach (XmlNode node in list)
                {

                    if ((EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(node.Attributes["NickName"].Value).Equals(tendn))
                        && (EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(node.Attributes["MatKhau"].Value).Equals(pass)))
                    {
                        return EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(node.Attributes["MaSo"].Value);
                    }
                }
                return "-1";
            }
            catch
            {
                return "-1";
            }
        }
        /// <summary>
        /// Reports 1 if any user already has the decrypted nickname tendn. It returns 0 when none
        /// does, and also when a node's attributes are missing or fail to decrypt.
        /// </summary>
        public int KiemTraDangky_DAO(string tendn)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            try
            {
                XmlNodeList list = doc.GetElementsByTagName("NGUOI_DUNG");
                foreach (XmlNode node in list)
                {

                    if ((EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(node.Attributes["NickName"].Value).Equals(tendn)))
                    {
                        return 1;
                    }
                }
                return 0;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Unlike the login check, the loop does not stop at a match, so with duplicate credentials
        /// the last matching node fills the object. With no match an empty DTO with default values
        /// is returned, not null. Only the profile attributes are read; the KET_QUA and LUU_TRU
        /// children are ignored. A parse or decrypt failure returns null.
        /// </summary>
        public DANH_SACH_NGUOI_DUNG_DTO LayThongTinNguoiDung_DAO(string tendn, string pass)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            try
            {
                DANH_SACH_NGUOI_DUNG_DTO obj = new DANH_SACH_NGUOI_DUNG_DTO();
                XmlNodeList list = doc.GetElementsByTagName("NGUOI_DUNG");
                foreach (XmlNode node in list)
                {

                    if ((EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(node.Attributes["NickName"].Value).Equals(tendn))
                        && (EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(node.Attributes["MatKhau"].Value).Equals(pass)))
                    {
                        obj.Maso = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(node.Attributes["MaSo"].Value);
                        obj.Nickname = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(node.Attributes["NickName"].Value);
                        obj.Matkhau = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(node.Attributes["MatKhau"].Value);
                        obj.Hoten = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(node.Attributes["HoTen"].Value);
                        obj.Ngaysinh = DateTime.Parse(EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(node.Attributes["NgaySinh"].Value));
                        obj.Diachi = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(node.Attributes["DiaChi"].Value);
                        obj.Email = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(node.Attributes["Email"].Value);
                        obj.Dienthoai = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(node.Attributes["DienThoai"].Value);
                        obj.Lop = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(node.Attributes["Lop"].Value);
                        obj.Tongdiem = int.Parse(EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(node.Attributes["TongSoDiem"].Value));
                        obj.Hinhdaidien =EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(node.Attributes["HinhDaiDien"].Value);
                    }
                }
                return obj;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Finds the user through GetElementById using the encrypted form of maso. If no element is
        /// found, ele is null, and the exception from reading its attributes is caught, so the
        /// method returns null. Parse and decrypt failures return null the same way.
        /// </summary>
        public DANH_SACH_NGUOI_DUNG_DTO LayThongTinNguoiDungid_DAO(string maso)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            try
            {
                DANH_SACH_NGUOI_DUNG_DTO obj = new DANH_SACH_NGUOI_DUNG_DTO();
                XmlElement ele = doc.GetElementById(EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(maso));
                obj.Maso = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["MaSo"].Value);
                obj.Nickname = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["NickName"].Value);
                obj.Matkhau = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["MatKhau"].Value);
                obj.Ngaysinh = DateTime.Parse(EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["NgaySinh"].Value));
                obj.Hoten = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["HoTen"].Value);
                obj.Diachi = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["DiaChi"].Value);
                obj.Email = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["Email"].Value);
                obj.Dienthoai = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["DienThoai"].Value);
                obj.Lop = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["Lop"].Value);
                obj.Tongdiem = int.Parse(EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["TongSoDiem"].Value));
                obj.Hinhdaidien = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["HinhDaiDien"].Value);

                return obj;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns one row per NGUOI_DUNG element anywhere in the file, with decrypted values,
        /// including the password column. Load runs before the try, so an unreadable file throws,
        /// while a bad node makes the whole call return null rather than a partial table.
        /// </summary>
        public DataTable getAllNguoiDung_DAO()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            DataTable table = new DataTable();
            try
            {
                table.Columns.Add("MaSo", typeof(string));
                table.Columns.Add("NickName", typeof(string));
                table.Columns.Add("MatKhau", typeof(string));
                table.Columns.Add("HoTen", typeof(string));
                // NgaySinh is typed DateTime but receives the decrypted string, so the DataTable
                // must convert it; a value it cannot convert throws and the method returns null.
                table.Columns.Add("NgaySinh", typeof(DateTime));
                table.Columns.Add("DiaChi", typeof(string));
                table.Columns.Add("Email", typeof(string));
                table.Columns.Add("DienThoai", typeof(string));
                table.Columns.Add("Lop", typeof(string));
                // TongSoDiem is kept as a string column even though the DTO holds it as an int.
                table.Columns.Add("TongSoDiem", typeof(string));
                table.Columns.Add("HinhDaiDien", typeof(string));

                foreach (XmlNode ele in doc.GetElementsByTagName("NGUOI_DUNG"))
                {
                    table.Rows.Add(new object[]
                    { EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["MaSo"].Value),
                    EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["NickName"].Value),
                    EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["MatKhau"].Value),
                    EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["HoTen"].Value),
                    EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["NgaySinh"].Value),
                    EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["DiaChi"].Value),
                    EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["Email"].Value),
                    EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["DienThoai"].Value),
                    EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["Lop"].Value),
                    EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["TongSoDiem"].Value) ,                    
                    EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(ele.Attributes["HinhDaiDien"].Value)                                        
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
        /// Rewrites the profile attributes of the user whose decrypted MaSo equals Object.Maso;
        /// MaSo itself and the KET_QUA child are left unchanged. If no user matches, node is null,
        /// the first assignment throws, and 0 is returned without saving.
        /// </summary>
        public int update_DAO(DANH_SACH_NGUOI_DUNG_DTO Object)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(fileName);
                XmlNodeList list = doc.GetElementsByTagName("NGUOI_DUNG");
                XmlNode node = GetNode(list, "MaSo", Object.Maso);

                node.Attributes["NickName"].Value = EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Nickname);
                node.Attributes["MatKhau"].Value = EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Matkhau);
                node.Attributes["HoTen"].Value = EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Hoten);
                node.Attributes["NgaySinh"].Value = EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Ngaysinh.ToString());
                node.Attributes["DiaChi"].Value = EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Diachi);
                node.Attributes["Email"].Value = EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Email);                
                node.Attributes["DienThoai"].Value = EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Dienthoai);
                node.Attributes["Lop"].Value = EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Lop);
                node.Attributes["TongSoDiem"].Value = EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Tongdiem.ToString());
                node.Attributes["HinhDaiDien"].Value = EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Hinhdaidien);

                doc.Save(fileName);
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Removes the user whose decrypted MaSo equals Object.Maso, then saves the file. It
        /// returns 0 when no user matches, because node is null, and on any other exception.
        /// </summary>
        public int delete_DAO(DANH_SACH_NGUOI_DUNG_DTO Object)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(fileName);
                XmlNodeList list = doc.GetElementsByTagName("NGUOI_DUNG");
                XmlNode node = GetNode(list, "MaSo", Object.Maso);
                // The node is detached from whatever element directly holds it, so users nested
                // under any parent can be deleted.
                XmlNode ParentNode = node.ParentNode;
                if (ParentNode.ParentNode.Name == "DS_NGUOI_DUNG")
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

        /// <summary>
        /// Linear scan that decrypts the named attribute on each node in turn and returns the first
        /// node whose plain value equals xmlAttributeValue, or null if none does. A node without
        /// that attribute makes the indexer return null, and the resulting exception goes to the
        /// caller.
        /// </summary>
        private XmlNode GetNode(XmlNodeList xmlNodeList, string xmlAttributeName, string xmlAttributeValue)
        {
            XmlNode result = null;
            foreach (XmlNode node in xmlNodeList)
            {
                if (EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(node.Attributes[xmlAttributeName].Value) == xmlAttributeValue)
                {
                    result = node;
                    break;
                }
            }
            return result;
        }
    }
}
