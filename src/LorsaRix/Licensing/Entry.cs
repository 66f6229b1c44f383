/*
 * Holds one user name and license pair as two read-write string properties; FraudLogic keeps a
 * list of these and matches the entered details against each.
 */
namespace LorsaRix.Licensing
{
    class Entry
        {
            #region Public Variables

            public string UserName
            {
                get { return _userName; }
                set { _userName = value; }
            }

            public string License
            {
                get { return _license; }
                set { _license = value; }
            }

            #endregion

            #region Private Variables
            private string _userName = string.Empty;
            private string _license = string.Empty;
            #endregion

            #region Constructors

            /// <summary>
            /// Two argument constructor
            /// </summary>
            /// <param name="userName"></param>
            /// <param name="license"></param>
            public Entry(string userName, string license)
            {
                // Stores both arguments as given, replacing the empty-string defaults the fields
                // start with.
                _userName = userName;
                _license = license;
            }

            #endregion
        }
}
