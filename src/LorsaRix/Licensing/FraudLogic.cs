/*
 * Decides once, at construction, whether an entered user name and license match a built-in list of
 * fraudulent entries. The constructor copies its five inputs, fills the list, then runs the check.
 * Callers read the outcome from ValidLicense and AdditionalInfo, which nothing changes afterwards.
 * A match sets ValidLicense to false and builds a message from a template, with the product name
 * and website filled in.
 */
using System;
using System.Collections.Generic;

namespace LorsaRix.Licensing
{
    /// <summary>
    /// This class encapsulates the validity status of the entered license information, and provides a 
    /// list of UserName's and Licenses that are known to be fraudulent
    /// </summary>
    class FraudLogic
    {
        #region Public Variables

        public bool ValidLicense
        {
            get { return _validLicense; }
        }

        public string AdditionalInfo
        {
            get { return _additionalInfo; }
        }

        #endregion

        #region Private Variables
        private readonly string _productCode = string.Empty;
        private readonly string _productName = string.Empty;
        private readonly string _website = string.Empty;
        private readonly string _userName = string.Empty;
        private readonly string _license = string.Empty;

        private string _additionalInfo = string.Empty;
        /// <summary>
        /// Starts true, so the license counts as valid unless CheckForFraud finds a match.
        /// </summary>
        private bool _validLicense = true;

        /// <summary>
        /// List of user names and licenses that are known to be fraudulent.
        /// </summary>
        private List<Entry> _fraudList = new List<Entry>();

        /// <summary>
        /// The [PRODUCTNAME] and [WEBSITE] tokens are replaced in CheckForFraud.
        /// </summary>
        private const string CRACK_MESSAGE =
            "Software piracy is a crime. You are running a cracked version of [PRODUCTNAME]. Please purchase a full version at [WEBSITE]";
        #endregion

        #region Constructors


        public FraudLogic(string productCode, string productName, string website, string userName, string license)
        {
            _productCode = productCode;
            _productName = productName;
            _website = website;
            _userName = userName;
            _license = license;

            // Must run before CheckForFraud, which walks this list; with an empty list every input
            // would pass.
            LoadFraudList();

            CheckForFraud();
        }
        #endregion

        #region Fraud Related Methods

        private void LoadFraudList()
        {
            _fraudList = new List<Entry>();

            AddToFraudList("Sample User A", "CRYPT");
            AddToFraudList("Sample User A", "FTP");
            AddToFraudList("Sample User A", "WIZ");
            AddToFraudList("Sample User A", "ADIFF");

            AddToFraudList("Sample User B", "CRYPT");

            AddToFraudList("Sample User C", "NUNIT");

            AddToFraudList("Sample User D", "WIZ");
            AddToFraudList("Sample User D", "LOG");

            AddToFraudList("Sample User E", "MAIL");
            // An entry with an empty license flags any user whose name starts with this entry's
            // name, whatever license or product code was entered.
            AddToFraudList("Sample User F", "");
            AddToFraudList("Sample User G", "MAIL");

            AddToFraudList("Sample User H", "MAIL");
            AddToFraudList("Sample User I", "");
            AddToFraudList("Sample User J", "MAIL");
            AddToFraudList("Sample User K", "");
            AddToFraudList("Sample User L", "DEVICEUA");
        }

        private void AddToFraudList(string userName, string license)
        {
            _fraudList.Add(new Entry(userName, license));
        }

        #endregion

        #region Fraud Checking

        private void CheckForFraud()
        {
            // Both fields empty means nothing was entered, and that is treated as valid. An empty
            // user name on its own never matches below, since an empty string does not start with
            // any of the non-empty listed names.
            if (_userName.Length == 0 && _license.Length == 0)
            {
                _validLicense = true;
                _additionalInfo = string.Empty;
                return;
            }

            for (int i = 0; i < _fraudList.Count; i++)
            {
                // The name test is a prefix test: an entered "Sample User B2" matches the entry
                // "Sample User B". The entry's license must then equal the entered license or this
                // product's code, or the entry's license must be empty. StartsWith here is
                // case-sensitive and culture-sensitive.
                if ((_userName.StartsWith(_fraudList[i].UserName) && _license == _fraudList[i].License) ||
                    (_userName.StartsWith(_fraudList[i].UserName) && _productCode == _fraudList[i].License) ||
                    (_userName.StartsWith(_fraudList[i].UserName) && _fraudList[i].License.Length == 0))
                {
                    _validLicense = false;
                    _additionalInfo = CRACK_MESSAGE;
                    _additionalInfo = _additionalInfo.Replace("[PRODUCTNAME]", _productName);
                    _additionalInfo = _additionalInfo.Replace("[WEBSITE]", _website);
                    // The first match ends the loop; the message is the same whichever entry
                    // matched.
                    break;
                }
            }
        }

        #endregion
    }
}
