/*
 * Holds the EMV tag values reported for a payment as plain strings, for both COM clients and .NET
 * callers. The constructor blanks most backing fields. The m_Tc through m_Cvm and m_Arqc fields
 * used here come from the EmvTag base. Every property is a direct get/set pair over one field,
 * with no parsing, validation or cross-field checks, so whatever a caller or response parser
 * assigns, including null, is returned unchanged.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace POSLink
{
    /// <summary>
    /// AutoDual generates a class interface that COM clients can bind to early, and its layout
    /// follows the order of the public members. Adding, removing or reordering properties changes
    /// that layout, so early-bound clients must be rebuilt. The fixed Guid keeps the COM class
    /// identity stable across builds.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [GuidAttribute("A286F892-50DF-48AF-B76B-2AF70D61AEAE")]
    public class PaymentEmvTag : EmvTag
    {
        /// <summary>
        /// Sets the inherited and local string fields to empty, so reading them before a response
        /// is filled in yields "" rather than null. m_IacDefault, m_IacDenial, m_IacOnline and
        /// m_PANSequenceNumber are not assigned here, so their getters return null until set.
        /// m_Arqc is left to whatever the base provides.
        /// </summary>
        public PaymentEmvTag()
        {
            // m_Tc through m_Cvm are not declared in this class; they are inherited from EmvTag,
            // so their access level and any base initialisation come from there.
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
            m_Ac = "";
            m_Aip = "";
            m_Avn = "";
            m_IssuerAuthData = "";
            m_Cdol2 = "";
            m_Hred = "";
            m_TacDefault = "";
            m_TacDenial = "";
            m_TacOnline = "";
            m_Auc = "";
        }

        /// <summary>
        /// Tc
        /// </summary>
        public string Tc
        {
            get { return m_Tc; }
            // Like every setter here, stores the value as given: no trimming, length or hex
            // checks, and null is accepted and later returned by the getter.
            set {
                m_Tc = value;
            }
        }

        /// <summary>
        ///Terminal Verification Result
        /// </summary>
        public string Tvr
        {
            get { return m_Tvr; }
            set {
                m_Tvr = value;
            }
        }

        /// <summary>
        ///Application Identifier
        /// </summary>
        public string Aid
        {
            get { return m_Aid; }
            set {
                m_Aid = value;
            }
        }

        /// <summary>
        ///Transaction Status Info
        /// </summary>
        public string Tsi
        {
            get { return m_Tsi; }
            set {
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
            set {
                m_AppLabel = value;
            }
        }

        /// <summary>
        ///Application Preferred Name
        /// </summary>
        public string AppPreferName
        {
            get { return m_AppPreferName; }
            set {
                m_AppPreferName = value;
            }
        }

        /// <summary>
        ///Issuer Application Data
        /// </summary>
        public string Iad
        {
            get { return m_Iad; }
            set {
                m_Iad = value;
            }
        }

        /// <summary>
        ///Application Response Cryptogram
        /// </summary>
        public string Arc
        {
            get { return m_Arc; }
            set {
                m_Arc = value;
            }
        }

        /// <summary>
        ///Cryptogram Information Data
        /// </summary>
        public string Cid
        {
            get { return m_Cid; }
            set {
                m_Cid = value;
            }
        }

        /// <summary>
        ///Cardholder Verification Method
        /// </summary>
        public string Cvm
        {
            get { return m_Cvm; }
            set {
                m_Cvm = value;
            }
        }

        /// <summary>
        /// Application Cryptogram
        /// </summary>
        public string Ac
        {
            get { return m_Ac; }
            set {
                m_Ac = value;
            }
        }

        /// <summary>
        /// Application Interchange Profile
        /// </summary>
        public string Aip
        {
            get { return m_Aip; }
            set {
                m_Aip = value;
            }
        }

        /// <summary>
        /// Application Version Number
        /// </summary>
        public string Avn
        {
            get { return m_Avn; }
            set {
                m_Avn = value;
            }
        }

        /// <summary>
        /// Issuer Authentication Data
        /// </summary>
        public string IssuerAuthData
        {
            get { return m_IssuerAuthData; }
            set {m_IssuerAuthData = value; }
        }

        /// <summary>
        /// Card Risk Management Data Object List 2
        /// </summary>
        public string Cdol2
        {
            get { return m_Cdol2; }
            set {
                m_Cdol2 = value;
            }
        }

        /// <summary>
        /// Hred
        /// </summary>
        public string Hred
        {
            get { return m_Hred; }
            set {
                m_Hred = value;
            }
        }

        /// <summary>
        /// Default Action Code 
        /// </summary>
        public string TacDefault
        {
            // TacDefault, TacDenial and TacOnline are independent strings; nothing here ties them
            // to the matching Iac values or combines them.
            get { return m_TacDefault; }
            set {
                m_TacDefault = value;
            }
        }

        /// <summary>
        /// Denial Action Code 
        /// </summary>
        public string TacDenial
        {
            get { return m_TacDenial; }
            set {
                m_TacDenial = value;
            }
        }

        /// <summary>
        /// Infrastructure Error Action (ONLINE) Code 
        /// </summary>
        public string TacOnline
        {
            get { return m_TacOnline; }
            set {
                m_TacOnline = value;
            }
        }

        /// <summary>
        /// Card Issuer Default Action Code
        /// </summary>
        public string IacDefault
        {
            // This field has no constructor default, so the getter returns null on a fresh
            // instance, unlike the Tac counterparts above, which start as empty strings.
            get { return m_IacDefault; }
            set {
                m_IacDefault = value;
            }
        }

        /// <summary>
        /// Card Issuer Denial Action Code
        /// </summary>
        public string IacDenial
        {
            get { return m_IacDenial; }
            set {
                m_IacDenial = value;
            }
        }

        /// <summary>
        /// Card Issuer Infrastructure Error Action Code
        /// </summary>
        public string IacOnline
        {
            get { return m_IacOnline; }
            set {
                m_IacOnline = value;
            }
        }

        /// <summary>
        /// Application Usage Control
        /// </summary>
        public string Auc
        {
            get { return m_Auc; }
            set {
                m_Auc = value;
            }
        }

        /// <summary>
        /// Arqc
        /// </summary>
        public string Arqc
        {
            // m_Arqc is the base-class field shared by name; this class never initialises it, so
            // its starting value depends on EmvTag.
            get { return m_Arqc; }
            set {
                m_Arqc = value;
            }
        }

        /// <summary>
        /// These backing fields are declared in this class, as opposed to the EmvTag-supplied ones
        /// used by the first group of properties.
        /// </summary>
        private string m_Ac;
        private string m_Aip;
        private string m_Avn;
        private string m_IssuerAuthData;
        private string m_Cdol2;
        private string m_Hred;
        private string m_TacDefault;
        private string m_TacDenial;
        private string m_TacOnline;
        /// <summary>
        /// These three are the only fields in this block that the constructor leaves unset.
        /// </summary>
        private string m_IacDefault;
        private string m_IacDenial;
        private string m_IacOnline;
        private string m_Auc;

        /// <summary>
        /// PAN Sequence Number
        /// </summary>
        public string PANSequenceNumber
        {
            // Plain pass-through; like the Iac properties, it reads null until assigned, because
            // the constructor does not touch m_PANSequenceNumber.
            get { return m_PANSequenceNumber; }
            set { m_PANSequenceNumber = value; }
        }
        private string m_PANSequenceNumber;



    }
}
