/*
 * Implements IDataSecurity with DES from EncryptionService: Zip encrypts to base64 and UnZip
 * decrypts, with no compression applied.
 */
using DORTATOR.Interface;


namespace DORTATOR.Utility
{
	public class DefaultGuard:IDataSecurity
	{
		private EncryptionService es=new EncryptionService();
		private	Zipper zip=new Zipper();

		public string Zip(string XmlData)
		{
			return es.Encrypt(XmlData);
		}
		public string UnZip(string zipedData)
		{
			return es.Decrypt(zipedData);
		}
		
	}
}
