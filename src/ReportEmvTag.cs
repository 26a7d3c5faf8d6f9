/*
 * Holds a smaller set of EMV tag strings for report results, with the same COM exposure and
 * pass-through properties as the payment variant. It uses the m_ field names inherited from EmvTag
 * and declares no fields of its own, so every property reads and writes base state. Values are
 * stored without checks, null included.
 */
using System.Runtime.InteropServices;

namespace POSLink
{
    /// <summary>
    /// The Guid differs from PaymentEmvTag's, so COM sees two distinct classes; AutoDual again ties
    /// the exposed interface layout to member order.
    /// </summary>
    [GuidAttribute("61AC665B-1E8A-415A-8751-5C1F94887E7A")]
    [ClassInterface(ClassInterfaceType.AutoDual)]

    public class ReportEmvTag : EmvTag
    {
        /// <summary>
        /// Blanks only the eleven fields from m_Tc to m_Cvm. m_Arqc is not assigned, so Arqc starts
        /// with whatever EmvTag leaves in it, which can differ from the empty strings returned by
        /// the other getters.
        /// </summary>
        public ReportEmvTag()
        {
            m_Tc = "";
            m_Tvr = "";
            m_Aid = "";
            m_Tsi = "";
            m_Atc = "";
            m_AppLabel = "";
            m_AppPreferName = "";
            m_Iad = "";
            m_Arc = "";
            m_Cid = "";
            m_Cvm = "";
        }

        /// <summary>
        /// Tc
        /// </summary>
        public string Tc
        {
            get { return m_Tc; }
            // There is no validation or conversion in this or the other setters; the stored string
            // is returned exactly as assigned.
            set
            {
                m_Tc = value;
            }
        }

        /// <summary>
        ///Terminal Verification Result
        /// </summary>
        public string Tvr
        {
            get { return m_Tvr; }
            set
            {
                m_Tvr = value;
            }
        }

        /// <summary>
        ///Application Identifier
        /// </summary>
        public string Aid
        {
            get { return m_Aid; }
            set
            {
                m_Aid = value;
            }
        }

        /// <summary>
        ///Transaction Status Info
        /// </summary>
        public string Tsi
        {
            get { return m_Tsi; }
            set
            {
                m_Tsi = value;
            }
        }

        /// <summary>
        ///Application Transaction Counter
        /// </summary>
        public string Atc
        {
            get { return m_Atc; }
            set
            {
                m_Atc = value;
            }
        }

        /// <summary>
        ///Application Label
        /// </summary>
        public string AppLabel
        {
            get { return m_AppLabel; }
            set
            {
                m_AppLabel = value;
            }
        }

        /// <summary>
        ///Application Preferred Name
        /// </summary>
        public string AppPreferName
        {
            get { return m_AppPreferName; }
            set
            {
                m_AppPreferName = value;
            }
        }

        /// <summary>
        ///Issuer Application Data
        /// </summary>
        public string Iad
        {
            get { return m_Iad; }
            set
            {
                m_Iad = value;
            }
        }

        /// <summary>
        ///Application Response Cryptogram
        /// </summary>
        public string Arc
        {
            get { return m_Arc; }
            set
            {
                m_Arc = value;
            }
        }

        /// <summary>
        ///Cryptogram Information Data
        /// </summary>
        public string Cid
        {
            get { return m_Cid; }
            set
            {
                m_Cid = value;
            }
        }

        /// <summary>
        ///Cardholder Verification Method
        /// </summary>
        public string Cvm
        {
            get { return m_Cvm; }
            set
            {
                m_Cvm = value;
            }
        }

        /// <summary>
        /// Arqc
        /// </summary>
        public string Arqc
        {
            // Reads and writes the inherited m_Arqc field directly; this class keeps no copy of
            // its own, so the value lives in base state.
            get { return m_Arqc; }
            set
            {
                m_Arqc = value;
            }
        }

    }
}
