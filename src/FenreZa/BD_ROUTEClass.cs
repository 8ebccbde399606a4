/*
 * Holds one routing operation for a material, with one string property per field of the incoming
 * record. BD_Route.GETBD_ROUTE receives an array of these and reads every property to validate the
 * operation and build its BD_ROUTE insert. Properties only store what is set, so a null reaches
 * the consumer unchanged.
 */
using System.Web;

namespace FenreZa
{/// <summary>
 /// BD_ROUTEClass 的摘要说明
 /// </summary>
    public class BD_ROUTEClass
    {
        private string _MATNR;
        private string _WERKS;
        private string _VORNR;
        private string _ARBPL;
        private string _ENAME;
        private string _DWERK;
        private string _STEUS;
        private string _KTSCH;
        private string _LTXA1;
        private string _LTEXT;
        private string _TMODE;
        private string _VGW02;
        private string _VGW01;
        private string _MEINH;
        private string _UMREN;
        private string _UMREZ;
        private string _BMSCH;
        private string _USR00;

        /// <summary>
        /// GETBD_ROUTE reads MATNR from the first element only and uses that value for the whole
        /// array, so all elements sent in one call should carry the same material.
        /// </summary>
        public string MATNR
        {
            get { return _MATNR; }
            set { _MATNR = value; }
        }
        public string WERKS
        {
            get { return _WERKS; }
            set { _WERKS = value; }
        }

        public string VORNR
        {
            get { return _VORNR; }
            set { _VORNR = value; }
        }

        public string ARBPL
        {
            get { return _ARBPL; }
            set { _ARBPL = value; }
        }

        public string ENAME
        {
            get { return _ENAME; }
            set { _ENAME = value; }
        }

        /// <summary>
        /// If DWERK is "9999", GETBD_ROUTE assigns division "JJ" without a work-center lookup and
        /// skips the equipment checks.
        /// </summary>
        public string DWERK
        {
            get { return _DWERK; }
            set { _DWERK = value; }
        }

        /// <summary>
        /// In GETBD_ROUTE an empty or null STEUS is recorded as an error, and "ZP01" makes the
        /// operation be left out entirely.
        /// </summary>
        public string STEUS
        {
            get { return _STEUS; }
            set { _STEUS = value; }
        }

        public string KTSCH
        {
            get { return _KTSCH; }
            set { _KTSCH = value; }
        }

        public string LTXA1
        {
            get { return _LTXA1; }
            set { _LTXA1 = value; }
        }

        public string LTEXT
        {
            get { return _LTEXT; }
            set { _LTEXT = value; }
        }

        public string TMODE
        {
            get { return _TMODE; }
            set { _TMODE = value; }
        }

        public string VGW02
        {
            get { return _VGW02; }
            set { _VGW02 = value; }
        }

        public string VGW01
        {
            get { return _VGW01; }
            set { _VGW01 = value; }
        }

        public string MEINH
        {
            get { return _MEINH; }
            set { _MEINH = value; }
        }

        public string UMREN
        {
            get { return _UMREN; }
            set { _UMREN = value; }
        }

        public string UMREZ
        {
            get { return _UMREZ; }
            set { _UMREZ = value; }
        }

        /// <summary>
        /// In GETBD_ROUTE a null or empty BMSCH, and likewise USR00, is replaced with "0" before
        /// the insert.
        /// </summary>
        public string BMSCH
        {
            get { return _BMSCH; }
            set { _BMSCH = value; }
        }

        public string USR00
        {
            get { return _USR00; }
            set { _USR00 = value; }
        }
    }
}
