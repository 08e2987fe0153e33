/*
 * Holds the shared data folder name used to build data file paths.
 */
using System;

namespace DAO {
    public class THONG_TIN_TOAN_CUC {
        public THONG_TIN_TOAN_CUC() {
        }
        /// <summary>
        /// DANH_SACH_NGUOI_DUNG_DAO and LICH_SU_DAO place this between the application base
        /// directory and the catalog and data file names, so changing it moves where they look up
        /// every file.
        /// </summary>
        public static String pathDatabase = "DATA";
    }
}
