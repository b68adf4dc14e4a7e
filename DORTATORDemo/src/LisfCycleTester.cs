/*
 * NUnit tests that fetch products from a SimpleContainer built fresh from empty properties before
 * each test and disposed after it, timing repeated fetch-and-release cycles per key, plus a
 * compress-encrypt round trip and a log call.
 */
using System;
using System.Collections;
using NUnit.Framework;
using DORTATOR.Demo.Components;
using DORTATOR.Utility;

namespace DORTATOR.Demo
{
	[TestFixture]
	public class LisfCycleTester
	{
		SimpleContainer container;
		[SetUp]
		public void Init()
		{
			Hashtable props = new Hashtable();
			container = new SimpleContainer(props);
		}
		[TearDown]
		public void Finish() { container.Dispose(); }
		
		/// <summary>
		/// Holds every fetched object until the loop ends, then releases them all, so no instance
		/// is handed back while others are still being fetched.
		/// </summary>
		private void visitProduct(string key, int num)
		{
			Product prd;
			ArrayList prds = new ArrayList();
			for(int i = 0; i < num; ++i)
			{
				prd = container[key] as Product;
				// Printing the price before setting it shows reuse: if fetch 2 prints 10, it got
				// the object fetch 1 set.
				System.Console.WriteLine("{0}--{1}", i+1, prd.Price);
				prd.setPrice((i+1)*10);
				prds.Add(prd);
			}
			for(int i = 0; i < prds.Count; ++i)
				container.Release(prds[i]);
			prds.Clear();
		}
		private void visitPooledProduct(string key, int num)
		{
			Product prd;
			for(int i = 0; i < num; ++i)
			{
				prd = container[key] as Product;
				System.Console.WriteLine("{0}--{1}", i+1, prd.Price);
				prd.setPrice((i+1)*10);
				// Each product is released before the next fetch, unlike visitProduct.
				container.Release(prd);
			}
		}
		private void runTest(string key)
		{
			long begin = Environment.TickCount;
			//init
			visitProduct(key,4);
			//instance and test
			if(key!="p2")
				visitProduct(key,10000);
			else
				visitPooledProduct(key,10000);
			//work done;time elapsed
			long span = Environment.TickCount-begin;
			System.Console.WriteLine("{0}ms", span);
		}
		[Test]
		public void tesSingleton()
		{
			runTest("p1");
		}
		[Test]
		public void testPool()
		{
			runTest("p2");
		}
		[Test]
		public void testMany()
		{
			runTest("p3");
		}
		[Test]
		public void testZip()
		{
			EncryptionService es = new EncryptionService();
			Zipper zp = new Zipper();
			string tmp;
			string data = zp.zipString("DORTATOR.test");
			System.Console.WriteLine("Zip:"+data);
			tmp = es.Encrypt(data);
			System.Console.WriteLine("Encrypt:"+tmp);
			tmp = es.Decrypt(tmp);
			System.Console.WriteLine("Decrypt:"+tmp);
			tmp = zp.unzipString(tmp);
			System.Console.WriteLine("UnZip:"+tmp);
			// The string must survive zip, encrypt, decrypt and unzip unchanged.
			Assert.AreEqual("DORTATOR.test",tmp);
		}

		[Test]
		public void testLog()
		{
			SimpleContainer.SysLogger.DEBUG("hello world! SO SIMPLE! ");
		}
	}
}
