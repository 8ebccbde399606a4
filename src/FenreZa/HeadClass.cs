/*
 * Holds one record as a flat set of string values, each behind a public get/set property over its
 * own private field. Nothing is converted, validated or trimmed on the way in or out. Every value
 * therefore stays null until it is assigned, and whatever is stored, including empty or padded
 * text, is returned exactly as given.
 */
using System.Web;

namespace FenreZa
{
    /// <summary>
    /// All 21 properties are plain pass-throughs with no shared logic, so setting one never affects
    /// another. Callers that need numbers or dates must parse the strings themselves.
    /// </summary>
    public class HeadClass
    {
        /// <summary>
        /// Each backing field is read and written only by the property of the same name without the
        /// leading underscore.
        /// </summary>
        private string _AUFNR;
        private string _DNREL;
        private string _DWERK;
        private string _PWERK;
        private string _PLNUM;
        private string _AUART;
        private string _MATNR;
        private string _PSMNG;
        private string _GLTRP;
        private string _GSTRP;
        private string _DISPO;
        private string _FEVOR;
        private string _LGORT;
        private string _KDAUF;
        private string _KDPOS;
        private string _NAME1;
        private string _CY_SEQNR;
        private string _ELIKZ;
        private string _PAITY;
        private string _FTRMI;
        private string _REORG;

        /// <summary>
        /// Every accessor below follows the same pattern, so a property can be added or removed
        /// without touching the others.
        /// </summary>
        public string AUFNR
        {
            get { return _AUFNR; }
            set { _AUFNR = value; }
        }
        public string DNREL
        {
            get { return _DNREL; }
            set { _DNREL = value; }
        }
        public string DWERK
        {
            get { return _DWERK; }
            set { _DWERK = value; }
        }
        public string PWERK
        {
            get { return _PWERK; }
            set { _PWERK = value; }
        }
        public string PLNUM
        {
            get { return _PLNUM; }
            set { _PLNUM = value; }
        }
        public string AUART
        {
            get { return _AUART; }
            set { _AUART = value; }
        }
        public string MATNR
        {
            get { return _MATNR; }
            set { _MATNR = value; }
        }
        public string PSMNG
        {
            get { return _PSMNG; }
            set { _PSMNG = value; }
        }
        public string GLTRP
        {
            get { return _GLTRP; }
            set { _GLTRP = value; }
        }
        public string GSTRP
        {
            get { return _GSTRP; }
            set { _GSTRP = value; }
        }
        public string DISPO
        {
            get { return _DISPO; }
            set { _DISPO = value; }
        }
        public string FEVOR
        {
            get { return _FEVOR; }
            set { _FEVOR = value; }
        }
        public string LGORT
        {
            get { return _LGORT; }
            set { _LGORT = value; }
        }
        public string KDAUF
        {
            get { return _KDAUF; }
            set { _KDAUF = value; }
        }
        public string KDPOS
        {
            get { return _KDPOS; }
            set { _KDPOS = value; }
        }
        public string NAME1
        {
            get { return _NAME1; }
            set { _NAME1 = value; }
        }
        /// <summary>
        /// The underscore in this name is part of the property name as declared, unlike the leading
        /// underscore on the fields.
        /// </summary>
        public string CY_SEQNR
        {
            get { return _CY_SEQNR; }
            set { _CY_SEQNR = value; }
        }
        public string ELIKZ
        {
            get { return _ELIKZ; }
            set { _ELIKZ = value; }
        }
        public string PAITY
        {
            get { return _PAITY; }
            set { _PAITY = value; }
        }
        public string FTRMI
        {
            get { return _FTRMI; }
            set { _FTRMI = value; }
        }
        public string REORG
        {
            get { return _REORG; }
            set { _REORG = value; }
        }
    }
}
