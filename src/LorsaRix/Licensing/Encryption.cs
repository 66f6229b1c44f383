using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace LorsaRix.Licensing
{
	#region Encryption Class
	/// <summary>
	/// Wraps several symmetric ciphers and a stream cipher behind string keys. Each Encrypt or
	/// Decrypt call rebuilds the algorithm from the current Key, Salt and PaddingMode, so changes
	/// to those take effect on the next call.
	/// </summary>
	class Encryption
	{
		#region Protected Members
		SymmetricAlgorithm		alg;
		EncryptionProvider		provider;
		string					strKey;
		PaddingMode		_paddingMode	= PaddingMode.ISO10126;
		string					strSalt			= "SALTDEFAULT";
		/// <summary>
		/// Size of the stream cipher state table. Every index into _sbox is reduced modulo this
		/// value.
		/// </summary>
		const int				_n				= 256;
		int[]					_sbox;
		#endregion

		#region Public Properties

		public string Key
		{
			get{return strKey;}
			set{strKey = value;}
		}

		public string Salt
		{
			get{return strSalt;}
			set{strSalt = value;}
		}

		public PaddingMode PaddingMode
		{
			get{return _paddingMode;}
			set{_paddingMode = value;}
		}

		#endregion

		#region Constructors

		public Encryption()
		{
			// GetIV reads BlockSize/8 chars from the start of this array, so it must hold at least
			// 16 chars for a 128-bit block.
			ivChars = new char[16] {'I','V','_','P','L','A','C','E','H','O','L','D','E','R','_','0'};
		}
		char[] ivChars;
	
		/// <summary>
		/// Chains to the default constructor so the IV chars exist before the key and salt are
		/// stored.
		/// </summary>
		public Encryption(string strKey , string strSalt) : this()
		{
			this.strKey		= strKey;
			this.strSalt	= strSalt;
		}
		#endregion
        /// <summary>
		/// Return the IV Value
		/// </summary>
		/// <returns></returns>
		private byte[] GetIV()
		{
			if(provider == EncryptionProvider.Rijndael)
			{
				// These chars take one UTF-8 byte each, so the IV is BlockSize/8 bytes: 128/8 = 16
				// for Rijndael and 64/8 = 8 for the DES family and RC2.
				return Encoding.UTF8.GetBytes(ivChars,0 , alg.BlockSize/8);
			}
			else
				return Encoding.UTF8.GetBytes(ivChars,0 , alg.BlockSize/8);
		}

		#region private Methods

		/// <summary>
		/// Return the Key Value
		/// </summary>
		/// <returns></returns>
		private byte[] GetKey()
		{
			// Check for Legal Blocksizes
			if (alg.LegalKeySizes.Length > 0)
			{
				//key size must be set in bits. 
				int keySize = strKey.Length * 8;
                // Only the first legal size range is consulted. The key length in bits assumes one
                // byte per char.
                int minSize = alg.LegalKeySizes[0].MinSize;
				int maxSize = alg.LegalKeySizes[0].MaxSize;
				int skipSize = alg.LegalKeySizes[0].SkipSize;

				// A longer key is cut to maxSize/8 chars. This rewrites strKey, so the Key
				// property returns the shortened value afterwards.
				if (keySize > maxSize)
				{
					strKey = strKey.Substring(0 , maxSize / 8);
				}
				else if(keySize < maxSize)
				{
					// Set valid key size
					int validKeySize =  (keySize <= minSize) ? minSize : keySize + (skipSize - keySize % skipSize) % skipSize;
						
                    // Example with a 128 to 256 bit range stepping by 64: a 20-char key is 160
                    // bits and rounds up to 192, so it is padded to 24 chars with '#'. A 5-char
                    // key is under the minimum and is padded to 16 chars.
                    if (keySize < validKeySize)
                    {
                        strKey = strKey.PadRight(validKeySize / 8, '#');
                    }
				}
			}

			// The derived key is as many bytes as the adjusted key has chars, so the adjustment
			// above must leave a legal key size. The same key and salt always derive the same
			// bytes.
			PasswordDeriveBytes pdb = new PasswordDeriveBytes(strKey , Encoding.UTF8.GetBytes(strSalt));
			return pdb.GetBytes(strKey.Length);
		}

		/// <summary>
		/// This function initializes the algorithm
		/// </summary>
		/// <param name="encryptionType"></param>
		private void InitializeAlgorithm(EncryptionProvider encryptionType)
		{
			// RC4 has no case here; the string methods send it to EncryptDecryptRC4 before this
			// point, and the file methods reject it.
			switch(encryptionType)
			{
				case EncryptionProvider.DES :
					alg = new DESCryptoServiceProvider();
					provider = EncryptionProvider.DES;
					break;

				case EncryptionProvider.RC2 :
					alg = new RC2CryptoServiceProvider();
					provider = EncryptionProvider.RC2;
					break;

				case EncryptionProvider.Rijndael :
					alg = new RijndaelManaged();
					provider = EncryptionProvider.Rijndael;
					//128 bits for Rijandel
					alg.BlockSize = 128;
					break;

				case EncryptionProvider.TripleDES :
					alg = new TripleDESCryptoServiceProvider();
					provider = EncryptionProvider.TripleDES;
					break;
			}
			
			// Mode and padding must match between encryption and decryption. PaddingMode is
			// re-read on every initialization.
			alg.Mode		= System.Security.Cryptography.CipherMode.CBC;
			alg.Padding	= _paddingMode;
			//get the Key and set the key for the crypto service provider
			alg.Key = GetKey();
			alg.IV	= GetIV();
		}

		private void InitializeRC4()
		{
			// The state starts as the identity 0..255 and each position is then swapped with one
			// chosen from the key. An empty Key makes i % passwordLength throw
			// DivideByZeroException, which the string Encrypt and Decrypt turn into an empty
			// result.
			_sbox = new int[_n];
			int[] key = new int[_n] ;

			int passwordLength = strKey.Length;
			
			for (int i = 0; i < _n; i++)
			{
				// The key repeats cyclically. A 5-char key fills the 256 entries as chars 0..4
				// repeated. Char codes above 255 are not reduced here, but the sum in the next
				// loop is taken modulo 256.
				key[i] = strKey[i % passwordLength];	//byte value
				_sbox[i] = i;
			}

			int a = 0;			
			for (int i = 0; i < _n; i++)
			{
				a = (a + _sbox[i] + key[i]) % _n;
				int Temp = _sbox[i];
				_sbox[i] = _sbox[a];
				_sbox[a] = Temp;
			}            
		}

        /// <summary>
        /// Two hex digits per char, e.g. "AB" becomes "4142". HexStringToString reads fixed pairs
        /// back, so a round trip holds only for char codes up to 0xFF.
        /// </summary>
        private static string StringToHexString(string input)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < input.Length; ++i)
            {
                int b = System.Convert.ToInt32((char)input[i]);
                sb.Append(string.Format("{0:X2}", b));
            }
        
            return sb.ToString();
        }
        
        private static string HexStringToString(string input)
        {
            StringBuilder sb = new StringBuilder();
            int c;
            // Reads two digits at a time. An odd length or a non-hex pair throws, and Decrypt
            // turns that into an empty string.
            for (int i = 0; i < input.Length; i += 2)
            {
                c = System.Convert.ToInt32(input.Substring(i, 2), 16);
                sb.Append(System.Convert.ToChar(c));
            }

            return sb.ToString();
        }

		private string EncryptDecryptRC4(string input)
		{
			// The state is rebuilt from the key on every call, so the same routine both encrypts
			// and decrypts: XOR with the same keystream restores the input.
			InitializeRC4();

			int i = 0;
			int j = 0;
			int a = 0;

            StringBuilder sb = new StringBuilder();

			for (int k = 0; k < input.Length; k++)
			{
				i = (i + 1) % _n;
				j = (j + _sbox[i]) % _n;

				int Temp = _sbox[i];
				_sbox[i] = _sbox[j];
				_sbox[j] = Temp;
				
				// The next keystream value, always in the range 0..255.
				a = _sbox[(_sbox[i] + _sbox[j]) % _n];

				int c = input[k] ^ a;
				sb.Append(System.Convert.ToChar(c));
			}
						
			return sb.ToString();
		}
        #endregion

		#region Public Methods
		/// <summary>
		/// This function encrypts the passed string 
		/// </summary>
		/// <paramref name="Input"/>
		/// <param name="encryptionType"></param>	Type of Encryption
		/// <returns>Encoded String</returns>
		public string Encrypt(EncryptionProvider encryptionType , string input)
		{
            try
            {
                // Null or empty input gives an empty string. Failures below also give an empty
                // string, so callers cannot tell the two cases apart.
                if (string.IsNullOrEmpty(input)) return string.Empty;

                if (encryptionType == EncryptionProvider.RC4)
                {
                    // RC4 output is returned as hex, while the block ciphers return Base64.
                    return StringToHexString(EncryptDecryptRC4(input));
                }

                InitializeAlgorithm(encryptionType);

                byte[] inputbytes = Encoding.UTF8.GetBytes(input);

                byte[] encryptedbytes;
				
				//set up a stream to write into memory
				using(MemoryStream mStream = new MemoryStream())
				{
					//Setup a crypto data stream to write the encrypted data to the memory stream
					CryptoStream encryptedStream = new CryptoStream(mStream , alg.CreateEncryptor() , CryptoStreamMode.Write);
					encryptedStream.Write(inputbytes, 0, inputbytes.Length);
					// Writes the padded final block. Without this call the last block would be
					// missing from the ciphertext.
					encryptedStream.FlushFinalBlock();
	
					encryptedbytes = mStream.ToArray();
				}

                //Return the Encrypted Base 64 encoded string
                return System.Convert.ToBase64String(encryptedbytes);
			}
			catch
			{
				return string.Empty;
			}
		}
        /// <summary>
        /// This function encrypts the passed string 
        /// </summary>
        /// <paramref name="Input"/>
        /// <param name="encryptionType"></param>	Type of Encryption
        /// <returns>Encoded String</returns>
		public MemoryStream Encrypt(EncryptionProvider encryptionType, MemoryStream memStream)
		{
			try
			{
				// The stream's bytes are read as UTF-8 text. The result holds the UTF-8 bytes of
				// the Base64 or hex string, or is null on failure.
				byte[] bytes    = memStream.ToArray();
				string str      = Encoding.UTF8.GetString(bytes);

				 // convert encrypt string into a stream
                return new MemoryStream(Encoding.UTF8.GetBytes(this.Encrypt(encryptionType, str)));
            }
            catch
            {
                return null;
            }
        }

		/// <summary>
		/// This function encrypts the file to another 
		/// </summary>
		/// <paramref name="inputFile"/> string value that specifies the file to encrypt.
		///	<paramref name="outputFile"/> string value that specifies the file to output.
		/// <param name="encryptionType"></param>	Type of Encryption
		/// <returns>True or False</returns>
		public bool Encrypt(EncryptionProvider encryptionType , string inputFile , string outputFile)
		{
            // Only block ciphers can be used for files.
            if (encryptionType == EncryptionProvider.RC4)
            {
                throw new System.NotSupportedException();
            }
			bool success = false;
			//Initialize the Encryption algorithm to write to back to the stream
			InitializeAlgorithm(encryptionType);

			// A missing input file returns false, and no output file is created.
			if(File.Exists(inputFile))
			{
				//Open the source streams
				using(FileStream inStream = new FileStream(inputFile, FileMode.Open, FileAccess.Read))
				{
					FileStream outStream = new FileStream(outputFile, FileMode.Create, FileAccess.Write);
					try
					{
						//define the ToBase64Transform to perform the encryption from stream and do 
						//the encryption 
						ICryptoTransform base64 = new ToBase64Transform();
						ICryptoTransform encrypt = alg.CreateEncryptor();
						// Data flows plaintext, then encryptor, then Base64, then the file, so the
						// output file is Base64 text.
						CryptoStream fromBase64 = new CryptoStream(new CryptoStream(outStream, base64 , CryptoStreamMode.Write)  , encrypt , CryptoStreamMode.Write);
						
						int DEFAULT_CHUNK_SIZE = 4096;
						byte[] bytesToRead = new byte[DEFAULT_CHUNK_SIZE];
						int bytesRead;

						do
						{
							bytesRead = inStream.Read(bytesToRead, 0, DEFAULT_CHUNK_SIZE);
							// The final pass writes zero bytes, which ends the loop without
							// changing the output.
							fromBase64.Write(bytesToRead, 0, bytesRead);
						}while(bytesRead != 0);

						
						// Closing the outer stream pushes the final padded block through the
						// Base64 stage into the file.
						fromBase64.Close();
						return true;
					}
					catch
					{
						return false;
					}
				}
			}
			return success;
		}
		/// <summary>
		/// This function decrypts the passed string 
		/// </summary>
		/// <paramref name="Input"/>
		/// <param name="encryptionType"></param>	Type of Encryption
		/// <returns>Decoded String</returns>
		public string Decrypt(EncryptionProvider encryptionType , string input)
		{
            try
            {
                if (string.IsNullOrEmpty(input)) return string.Empty;

                if (encryptionType == EncryptionProvider.RC4)
                {
                    // The hex is turned back into chars first, then the same RC4 routine reverses
                    // the XOR.
                    return EncryptDecryptRC4(HexStringToString(input));
                }
                InitializeAlgorithm(encryptionType);

                // Expects Base64 as produced by Encrypt. Invalid Base64 or a wrong key, salt or
                // padding throws and yields an empty string.
                byte[] inputbytes = System.Convert.FromBase64String(input);

                byte[] decryptedbytes;
				
				//set up a stream to write into memory
				using(MemoryStream mStream = new MemoryStream())
				{
					//Setup a crypto data stream to write the decrypted data to the memory stream
					CryptoStream decryptedStream = new CryptoStream(mStream , alg.CreateDecryptor() , CryptoStreamMode.Write);
					decryptedStream.Write(inputbytes, 0, inputbytes.Length);
					decryptedStream.FlushFinalBlock();
					decryptedStream.Close();
	
					decryptedbytes = mStream.ToArray();
				}
				return Encoding.UTF8.GetString(decryptedbytes);
			}
			catch
			{
				return string.Empty;
			}
		}

        /// <summary>
        /// This function decrypts the passed string 
        /// </summary>
        /// <paramref name="Input"/>
        /// <param name="encryptionType"></param>	Type of Encryption
        /// <returns>Decoded String</returns>
		public MemoryStream Decrypt(EncryptionProvider encryptionType, MemoryStream memStream)
        {
            try
            {
                byte[] bytes    = memStream.ToArray();
                string str      = Encoding.UTF8.GetString(bytes);

                return new MemoryStream(Encoding.UTF8.GetBytes(this.Decrypt(encryptionType, str)));
            }
            catch
            {
                return null;
            }
        }


		/// <summary>
		/// This function decrypts the file to another 
		/// </summary>
		/// <paramref name="inputFile"/> string value that specifies the file to decrypt.
		///	<paramref name="outputFile"/> string value that specifies the file to output.
		/// <param name="encryptionType"></param>	Type of Encryption
		/// <returns>True or False</returns>
		public bool Decrypt(EncryptionProvider encryptionType , string inputFile , string outputFile)
		{
            if (encryptionType == EncryptionProvider.RC4)
            {
                throw new System.NotSupportedException();
            }
            bool success = false;
			//Initialize the Encryption algorithm to write to the output stream
			InitializeAlgorithm(encryptionType);
						
			//The Input file has to be encrypted. So first convert the input file
			//to encrypted bytes and then to a text file format.
			if(File.Exists(inputFile))
			{
				//Open the source streams
				using(FileStream inStream = new FileStream(inputFile, FileMode.Open, FileAccess.Read))
				{
					FileStream outStream = new FileStream(outputFile, FileMode.Create, FileAccess.Write);
					try
					{
						//define the FromBase64Transform to perform the decryption from stream and do 
						//the decryption 
						ICryptoTransform base64 = new FromBase64Transform();
						ICryptoTransform decrypt = alg.CreateDecryptor();
						// Mirrors the encrypt chain: file, then Base64 decoding, then the
						// decryptor.
						CryptoStream fromBase64 = new CryptoStream(new CryptoStream(inStream, base64 , CryptoStreamMode.Read)  , decrypt , CryptoStreamMode.Read);

						int DEFAULT_CHUNK_SIZE = 4096;
						byte[] bytesToRead = new byte[DEFAULT_CHUNK_SIZE];
						int bytesRead;
						
						do
						{
							bytesRead = fromBase64.Read(bytesToRead, 0, DEFAULT_CHUNK_SIZE);
							outStream.Write(bytesToRead, 0, bytesRead);
						}while(bytesRead != 0);

						
						fromBase64.Close();
						outStream.Close();
						return true;
					}
					catch
					{
						return false;
					}
				}
			}
			return success;
		}
		#endregion
	}
	#endregion
}
