namespace LorsaRix.Licensing
{
	/// <summary>
	/// The algorithms that Encryption offers. RC4 works on text only.
	/// </summary>
	enum EncryptionProvider
	{
		DES,
		RC2,
		Rijndael,
		TripleDES,
		RC4
	}
}
