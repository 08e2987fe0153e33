/*
 * Reads and writes exercise records kept as BAI_TAP elements in an XML file, with every stored
 * attribute value passed through EncryptString on write and DecryptString on read. The constructor
 * looks up a catalog file to pick the data file for one language code and keeps only that path.
 * Each public method reloads the file from disk, so no parsed state is shared between calls.
 * Writes rebuild a whole BAI_TAP element through InsertNewNode and save the full document. The
 * readers find child elements by position, so they rely on the child order InsertNewNode writes.
 */
using DTO;
using EncryptAndDecrypt;
using System;
using System.Data;
using System.Xml;

namespace DAO
{
    [System.Runtime.InteropServices.GuidAttribute("1DBF50F5-0937-429E-B4C0-F83EAF9715F8")]
    public class BAI_TAP_DAO
    {
        /// <summary>
        /// Matched against the Ten attribute of each DU_LIEU element in the catalog to choose the
        /// entry that lists exercise files.
        /// </summary>
        private String tenTruongDanhSachBaiTap = "DANH_SACH_BAI_TAP";
        /// <summary>
        /// Path of the data file for the chosen language. It stays empty when the constructor finds
        /// no matching entry, and every later Load call then gets an empty path and throws.
        /// </summary>
        private String fileName = String.Empty;

        /// <summary>
        /// Scans the catalog once and stores the resolved data file path in fileName; nothing else
        /// from the catalog is kept.
        /// </summary>
        public BAI_TAP_DAO(String maNgonNgu)
        {
            String currentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            XmlDocument xmlDocument = new XmlDocument();

            // Example: with a base directory of "C:\App\" and pathDatabase "Data", this yields
            // "C:\App\Data//CO_SO_DU_LIEU.xml". The same prefix is reused for the data file path
            // below.
            String path = String.Format("{0}{1}//CO_SO_DU_LIEU.xml", currentDirectory, THONG_TIN_TOAN_CUC.pathDatabase);
            xmlDocument.Load(path);

            XmlNodeList xmlNodeListDuLieu = xmlDocument.GetElementsByTagName("DU_LIEU");
            foreach (XmlNode xmlNodeDuLieu in xmlNodeListDuLieu)
            {
                // Every DU_LIEU element must carry a Ten attribute; a missing one gives a null
                // attribute and the Value access throws.
                if (tenTruongDanhSachBaiTap == xmlNodeDuLieu.Attributes["Ten"].Value)
                {
                    // The foreach casts each child to XmlElement, so a matching DU_LIEU may hold
                    // only element children; a comment node there would throw.
                    foreach(XmlElement xmlElementData in xmlNodeDuLieu.ChildNodes)
                    {
                        if(xmlElementData.Attributes["NgonNgu"].Value == maNgonNgu)
                        {
                            // There is no break, so if several children share the language code,
                            // the last one wins.
                            fileName = String.Format("{0}{1}//{2}",currentDirectory,THONG_TIN_TOAN_CUC.pathDatabase,xmlElementData.Attributes["DuongDan"].Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Load sits outside the try, so a missing or malformed file throws to the caller, while
        /// errors while building rows print a message and give null. Every column is string because
        /// each value is the decrypted attribute text.
        /// </summary>
        public DataTable getAllBaiTap_DAO()
        {
            XmlDocument document = new XmlDocument();
            document.Load(fileName);

            DataTable dataTable = new DataTable();
            try
            {
                dataTable.Columns.Add("MaSo", typeof(string));
                dataTable.Columns.Add("Ten", typeof(string));
                dataTable.Columns.Add("DiemToiDa", typeof(string));
                dataTable.Columns.Add("ChuoiNuocDi", typeof(string));
                dataTable.Columns.Add("HinhAnh", typeof(string));
                dataTable.Columns.Add("CapDo", typeof(string));
                dataTable.Columns.Add("LoaiBaiTap", typeof(string));
                dataTable.Columns.Add("GoiYBaiTap", typeof(string));
                dataTable.Columns.Add("DuongDanFileAmThanh", typeof(string));
                dataTable.Columns.Add("TheCo", typeof(string));
                dataTable.Columns.Add("DanhSachBien", typeof(string));

                // GetElementsByTagName matches BAI_TAP elements at any depth, in document order.
                XmlNodeList elementList = document.GetElementsByTagName("BAI_TAP");
                foreach (XmlNode elementBaiTap in elementList)
                {
                    // The layout is positional: child 0 is the hint element and child 1 is THE_CO,
                    // as InsertNewNode writes them. Whitespace-only text is not kept by a default
                    // XmlDocument, so indentation does not shift these indexes.
                    XmlNode subNodeBaiTap = elementBaiTap.ChildNodes[0];
                    XmlNode subNodeTheCo = elementBaiTap.ChildNodes[1];

                    // Within THE_CO, QUAN_DEN is read from index 0 and QUAN_TRANG from index 1,
                    // matching the order they are appended on write.
                    XmlNode subNodeTheCo_QuanDen = subNodeTheCo.ChildNodes[0];
                    // Entries are joined into one string with no separators between name, Dong and
                    // Cot. For example, an entry that decrypts to Ten "X", Dong "3", Cot "4" adds
                    // "Den 1:X34".
                    String bieuDienTheCo = "";
                    for (int i = 0; i < subNodeTheCo_QuanDen.ChildNodes.Count; i++)
                    {
                        bieuDienTheCo += String.Format("Den {0}:", i + 1) + EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(subNodeTheCo_QuanDen.ChildNodes[i].Attributes["Ten"].Value);
                        bieuDienTheCo += EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(subNodeTheCo_QuanDen.ChildNodes[i].Attributes["Dong"].Value);
                        bieuDienTheCo += EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(subNodeTheCo_QuanDen.ChildNodes[i].Attributes["Cot"].Value);
                    }

                    // Numbering restarts at 1 for this second group, and its text is appended to
                    // the same string right after the Den entries.
                    XmlNode subNodeTheCo_QuanTrang = subNodeTheCo.ChildNodes[1];
                    for (int i = 0; i < subNodeTheCo_QuanTrang.ChildNodes.Count; i++)
                    {
                        bieuDienTheCo += String.Format("Trang {0}:", i + 1) + EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(subNodeTheCo_QuanTrang.ChildNodes[i].Attributes["Ten"].Value);
                        bieuDienTheCo += EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(subNodeTheCo_QuanTrang.ChildNodes[i].Attributes["Dong"].Value);
                        bieuDienTheCo += EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(subNodeTheCo_QuanTrang.ChildNodes[i].Attributes["Cot"].Value);
                    }

                    String bieuDien3Bien = "";
                    // Starting at index 2 skips the hint and THE_CO children, so every remaining
                    // child is treated as a BIEN. The label i - 1 turns index 2 into "Bien 1".
                    for (int i = 2; i < elementBaiTap.ChildNodes.Count; i++)
                    {
                        bieuDien3Bien += String.Format("Bien {0}:", i - 1);
                        for (int j = 0; j < elementBaiTap.ChildNodes[i].ChildNodes.Count; j++)
                        {
                            bieuDien3Bien += String.Format("Nuoc Di {0}:", j + 1);
                            XmlNode elementNuocDi = elementBaiTap.ChildNodes[i].ChildNodes[j];
                            // Only the first NUOC_DI_QUAN_CO of each move is read, which
                            // InsertNewNode fills from NuocDiQuanCoTrang. From it, only child 0,
                            // VITRI_NGUON, is used, with Cot placed before Dong in the text.
                            XmlNode node_QuanCo = elementNuocDi.ChildNodes[0];
                            bieuDien3Bien +=  EncryptAndDecrypt.EncryptAndDecrypt.DecryptString( node_QuanCo.ChildNodes[0].Attributes["Cot"].Value);
                            bieuDien3Bien += EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(node_QuanCo.ChildNodes[0].Attributes["Dong"].Value);
                
                        }
                    }

                    // The arguments must stay in the same order as the columns above. The stored
                    // attribute DiemSoToiDa fills the DiemToiDa column, and the hint element
                    // supplies the GoiYBaiTap and audio path columns.
                    dataTable.Rows.Add(
                        EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(elementBaiTap.Attributes["MaSo"].Value),
                        EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(elementBaiTap.Attributes["Ten"].Value),
                        EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(elementBaiTap.Attributes["DiemSoToiDa"].Value),
                        EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(elementBaiTap.Attributes["ChuoiNuocDi"].Value),
                        EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(elementBaiTap.Attributes["HinhAnh"].Value),
                        EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(elementBaiTap.Attributes["CapDo"].Value),
                        EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(elementBaiTap.Attributes["LoaiBaiTap"].Value),
                        EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(subNodeBaiTap.Attributes["NoiDung"].Value),
                        EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(subNodeBaiTap.Attributes["DuongDanFileAmThanh"].Value),
                        bieuDienTheCo,
                        bieuDien3Bien
                        );
                }
                return dataTable;
            }
            catch (Exception ex)
            {
                // Callers must check for null, because any failure inside the loop discards the
                // rows built so far.
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Encrypts the id and looks it up with GetElementById, which only finds elements whose
        /// attribute is declared as an ID type in the document's DTD. The lookup works only if
        /// EncryptString gives the same text for the same id that was stored as MaSo.
        /// </summary>
        public BAI_TAP_DTO getBaiTapByID_DAO(String id)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(fileName);
            // Only the seven fields set below are filled. ChuoiNuocDi, DiemSoToiDa, TheCo and
            // DanhSachBien keep whatever the new DTO holds.
            BAI_TAP_DTO dto = new BAI_TAP_DTO();
            try
            {

                XmlElement elementBaiTap = xmlDocument.GetElementById(EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(id));
                // When no element matches, elementBaiTap is null and this access throws; the catch
                // then returns null.
                XmlNode xmlNodeBaiTap = elementBaiTap.ChildNodes[0];

                dto.MaSo = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(elementBaiTap.Attributes["MaSo"].Value);
                dto.Ten = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(elementBaiTap.Attributes["Ten"].Value);
                dto.HinhAnh = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(elementBaiTap.Attributes["HinhAnh"].Value);
                dto.LoaiBaiTap = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(elementBaiTap.Attributes["LoaiBaiTap"].Value);
                dto.GoiYBaiTap = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlNodeBaiTap.Attributes["NoiDung"].Value);
                dto.DuongDanFileAmThanh = EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(xmlNodeBaiTap.Attributes["DuongDanFileAmThanh"].Value);
                // CapDo is parsed to an int, so non-numeric decrypted text throws FormatException
                // and the method returns null.
                dto.CapDo = Int32.Parse(EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(elementBaiTap.Attributes["CapDo"].Value));
                return dto;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Replaces a record by removing it and appending a rebuilt element, so the updated record
        /// moves to the end of the file. It returns 1 on success and 0 on any exception, including
        /// a missing id or an element that is not a direct child of the root.
        /// </summary>
        public int update_DAO(BAI_TAP_DTO Object)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(fileName);

                XmlElement elementBaiTap = xmlDocument.GetElementById(EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.MaSo));
                // RemoveChild on DocumentElement only accepts direct children of the root element.
                xmlDocument.DocumentElement.RemoveChild(elementBaiTap);

                // The replacement is built from the DTO alone, so anything the DTO lacks is not
                // carried over from the removed element.
                XmlElement newElement = InsertNewNode(xmlDocument, Object);

                // LastChild of the document is the root element only when nothing, such as a
                // trailing comment, follows it. InsertAfter the root's last child appends at the
                // end.
                XmlNode root = xmlDocument.LastChild;
                root.InsertAfter(newElement, root.LastChild);
                // Save rewrites the whole file on every update.
                xmlDocument.Save(fileName);
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Assigns a fresh MaSo from GLOBAL_METHOD.getNewID, overwriting the caller's value on the
        /// passed DTO so the caller can read the new id. It returns 1 on success and 0 with a
        /// console message on failure.
        /// </summary>
        public int insert_DAO(BAI_TAP_DTO Object)
        {

            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(fileName);

                // The id must be set before InsertNewNode, because that method writes Object.MaSo
                // into the element.
                Object.MaSo = GLOBAL_METHOD.getNewID(fileName, "MaSo", "BAI_TAP");
                XmlElement elementBaiTapMoi = InsertNewNode(xmlDocument, Object);

                XmlNode root = xmlDocument.LastChild;
                root.InsertAfter(elementBaiTapMoi, root.LastChild);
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
        /// Builds a complete BAI_TAP element owned by xmlDocument but not yet attached; callers
        /// insert it themselves. The child order (hint, THE_CO, then one BIEN per variation) is
        /// what the positional reads in getAllBaiTap_DAO and getBaiTapByID_DAO expect.
        /// </summary>
        private XmlElement InsertNewNode(XmlDocument xmlDocument, BAI_TAP_DTO Object)
        {
            XmlElement newBaiTap = xmlDocument.CreateElement("BAI_TAP");
            newBaiTap.SetAttribute("MaSo",EncryptAndDecrypt.EncryptAndDecrypt.EncryptString( Object.MaSo));
            newBaiTap.SetAttribute("Ten", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.Ten));
            newBaiTap.SetAttribute("ChuoiNuocDi", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.ChuoiNuocDi));
            // Numeric fields are stored as their ToString text, and the readers decrypt them back
            // as strings. getBaiTapByID_DAO parses CapDo back with Int32.Parse.
            newBaiTap.SetAttribute("DiemSoToiDa", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.DiemSoToiDa.ToString()));
            newBaiTap.SetAttribute("CapDo", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.CapDo.ToString()));
            newBaiTap.SetAttribute("LoaiBaiTap", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.LoaiBaiTap.ToString()));
            newBaiTap.SetAttribute("HinhAnh", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.HinhAnh.ToString()));

            // add goiYBaiTap, duongDanFileAmThanh
            XmlElement goiY = xmlDocument.CreateElement("GOI_Y_BT");
            goiY.SetAttribute("NoiDung", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.GoiYBaiTap));
            goiY.SetAttribute("DuongDanFileAmThanh", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.DuongDanFileAmThanh));
            newBaiTap.AppendChild(goiY);

            // QUAN_DEN must be appended before QUAN_TRANG, because the reader takes index 0 as Den
            // and index 1 as Trang.
            XmlElement theCo = xmlDocument.CreateElement("THE_CO");
            XmlElement node = xmlDocument.CreateElement("QUAN_DEN");
            // An empty list still leaves an empty QUAN_DEN element in place, so the child indexes
            // inside THE_CO stay fixed.
            for (int i = 0; i < Object.TheCo.ViTriQuanDen.Count; i++)
            {
                XmlElement viTriQuanCo = xmlDocument.CreateElement("VI_TRI_QUAN_CO");
                viTriQuanCo.SetAttribute("Ten", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.TheCo.ViTriQuanDen[i].TenQuanCo));
                viTriQuanCo.SetAttribute("Dong", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.TheCo.ViTriQuanDen[i].ViTri.Dong.ToString()));
                viTriQuanCo.SetAttribute("Cot",EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.TheCo.ViTriQuanDen[i].ViTri.Cot.ToString()));
                node.AppendChild(viTriQuanCo);
            }
            theCo.AppendChild(node);
            // daQuanTrang

            XmlElement daQuanTrang = xmlDocument.CreateElement("QUAN_TRANG");
            for (int i = 0; i < Object.TheCo.ViTriQuanTrang.Count; i++)
            {
                XmlElement viTriQuanCo = xmlDocument.CreateElement("VI_TRI_QUAN_CO");
                viTriQuanCo.SetAttribute("Ten", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.TheCo.ViTriQuanTrang[i].TenQuanCo));
                viTriQuanCo.SetAttribute("Dong", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.TheCo.ViTriQuanTrang[i].ViTri.Dong.ToString()));
                viTriQuanCo.SetAttribute("Cot", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(Object.TheCo.ViTriQuanTrang[i].ViTri.Cot.ToString()));
                daQuanTrang.AppendChild(viTriQuanCo);
            }
            theCo.AppendChild(daQuanTrang);

            // THE_CO is appended after GOI_Y_BT so that it lands at child index 1.
            newBaiTap.AppendChild(theCo);


            // Declared outside the loops and reassigned on each pass. Each new element is appended
            // before its variable is reused, so no earlier element is lost.
            XmlElement btBien;
            XmlElement nuocDi;
            XmlElement nuocDiQuanCo;
            
            // One BIEN per entry in DanhSachBien, appended after THE_CO. A variation with no moves
            // still produces an empty BIEN, which the reader labels but adds no moves to.
            for (int demBien = 0; demBien < Object.DanhSachBien.Count; demBien++)
            {
                btBien = xmlDocument.CreateElement("BIEN");
                for (int demNuocDi = 0; demNuocDi < Object.DanhSachBien[demBien].DanhSachNuocDi.Count; demNuocDi++)
                {
                    var n = Object.DanhSachBien[demBien].DanhSachNuocDi[demNuocDi];

                    // Each NUOC_DI holds two NUOC_DI_QUAN_CO children, the Trang side first and
                    // the Den side second. getAllBaiTap_DAO reads only the first.
                    nuocDi = xmlDocument.CreateElement("NUOC_DI");
                    nuocDiQuanCo = xmlDocument.CreateElement("NUOC_DI_QUAN_CO");
                    nuocDiQuanCo.SetAttribute("Ten", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(n.NuocDiQuanCoTrang.Ten));

                    // VITRI_NGUON must be the first child, because the reader takes ChildNodes[0]
                    // of the move as the source position.
                    XmlElement viTriNguon = xmlDocument.CreateElement("VITRI_NGUON");
                    viTriNguon.SetAttribute("Cot", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(n.NuocDiQuanCoTrang.ViTriNguon.Cot.ToString()));
                    viTriNguon.SetAttribute("Dong", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(n.NuocDiQuanCoTrang.ViTriNguon.Dong.ToString()));
                    nuocDiQuanCo.AppendChild(viTriNguon);


                    XmlElement batQuan = xmlDocument.CreateElement("BAT_QUAN");
                    batQuan.SetAttribute("GiaTri", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(n.NuocDiQuanCoTrang.BatQuan));
                    nuocDiQuanCo.AppendChild(batQuan);
                    XmlElement viTriDich = xmlDocument.CreateElement("VITRI_DICH");
                    viTriDich.SetAttribute("Cot", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(n.NuocDiQuanCoTrang.ViTriDich.Cot.ToString()));
                    viTriDich.SetAttribute("Dong", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(n.NuocDiQuanCoTrang.ViTriDich.Dong.ToString()));
                    nuocDiQuanCo.AppendChild(viTriDich);


                    XmlElement phongCap = xmlDocument.CreateElement("PHONG_CAP");
                    // This attribute is named GiaTriPhongCap, unlike the GiaTri used by the
                    // sibling elements, so any reader must use this exact name.
                    phongCap.SetAttribute("GiaTriPhongCap", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(n.NuocDiQuanCoTrang.PhongCap));
                    nuocDiQuanCo.AppendChild(phongCap);


                    XmlElement kyHieuKhac = xmlDocument.CreateElement("KY_HIEU_KHAC");
                    kyHieuKhac.SetAttribute("GiaTri", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(n.NuocDiQuanCoTrang.KyHieuKhac));
                    nuocDiQuanCo.AppendChild(kyHieuKhac);


                    XmlElement nhapThanh = xmlDocument.CreateElement("NHAP_THANH");
                    nhapThanh.SetAttribute("GiaTri", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(n.NuocDiQuanCoTrang.NhapThanh));
                    nuocDiQuanCo.AppendChild(nhapThanh);


                    XmlElement danhGiaNuocDi = xmlDocument.CreateElement("DANH_GIA_NUOC_DI");
                    danhGiaNuocDi.SetAttribute("GiaTri", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(n.NuocDiQuanCoTrang.DanhGiaNuocDi));
                    nuocDiQuanCo.AppendChild(danhGiaNuocDi);

                    XmlElement danhgiaTheCo = xmlDocument.CreateElement("DANH_GIA_THE_CO");
                    danhgiaTheCo.SetAttribute("GiaTri", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(n.NuocDiQuanCoTrang.DanhGiaTheCo));
                    nuocDiQuanCo.AppendChild(danhgiaTheCo);

                    nuocDi.AppendChild(nuocDiQuanCo);

                    // set quanDen:

                    nuocDiQuanCo = xmlDocument.CreateElement("NUOC_DI_QUAN_CO");
                    // Reusing the variable is harmless because the Trang element was already
                    // appended to nuocDi above.
                    nuocDiQuanCo.SetAttribute("Ten", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(n.NuocDiQuanCoDen.Ten));

                    viTriNguon = xmlDocument.CreateElement("VITRI_NGUON");
                    viTriNguon.SetAttribute("Cot", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(n.NuocDiQuanCoDen.ViTriNguon.Cot.ToString()));
                    viTriNguon.SetAttribute("Dong", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(n.NuocDiQuanCoDen.ViTriNguon.Dong.ToString()));
                    nuocDiQuanCo.AppendChild(viTriNguon);


                    batQuan = xmlDocument.CreateElement("BAT_QUAN");
                    batQuan.SetAttribute("GiaTri", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(n.NuocDiQuanCoDen.BatQuan));
                    nuocDiQuanCo.AppendChild(batQuan);
                    viTriDich = xmlDocument.CreateElement("VITRI_DICH");
                    viTriDich.SetAttribute("Cot", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(n.NuocDiQuanCoDen.ViTriDich.Cot.ToString()));
                    viTriDich.SetAttribute("Dong", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(n.NuocDiQuanCoDen.ViTriDich.Dong.ToString()));
                    nuocDiQuanCo.AppendChild(viTriDich);


                    phongCap = xmlDocument.CreateElement("PHONG_CAP");
                    phongCap.SetAttribute("GiaTriPhongCap", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(n.NuocDiQuanCoDen.PhongCap));
                    nuocDiQuanCo.AppendChild(phongCap);


                    kyHieuKhac = xmlDocument.CreateElement("KY_HIEU_KHAC");
                    kyHieuKhac.SetAttribute("GiaTri", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(n.NuocDiQuanCoDen.KyHieuKhac));
                    nuocDiQuanCo.AppendChild(kyHieuKhac);


                    nhapThanh = xmlDocument.CreateElement("NHAP_THANH");
                    nhapThanh.SetAttribute("GiaTri", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(n.NuocDiQuanCoDen.NhapThanh));
                    nuocDiQuanCo.AppendChild(nhapThanh);


                    danhGiaNuocDi = xmlDocument.CreateElement("DANH_GIA_NUOC_DI");
                    danhGiaNuocDi.SetAttribute("GiaTri", EncryptAndDecrypt.EncryptAndDecrypt.EncryptString(n.NuocDiQuanCoDen.DanhGiaNuocDi));
                    nuocDiQuanCo.AppendChild(danhGiaNuocDi);

                    danhgiaTheCo = xmlDocument.CreateElement("DANH_GIA_THE_CO");
                    danhgiaTheCo.SetAttribute("GiaTri",EncryptAndDecrypt.EncryptAndDecrypt.EncryptString( n.NuocDiQuanCoDen.DanhGiaTheCo));
                    nuocDiQuanCo.AppendChild(danhgiaTheCo);

                    nuocDi.AppendChild(nuocDiQuanCo);

                    // add vao btbien
                    btBien.AppendChild(nuocDi);
                }

                // add bien 

                newBaiTap.AppendChild(btBien);
            }
            
            // The element is returned detached; update_DAO and insert_DAO attach it as the root's
            // last child before saving.
            return newBaiTap;
        }
    }
}
