/*
 * NUnit checks for a tag-value extractor and for joining text passed piecewise through the
 * DataPacketMgr string pair.
 */
using System;
using NUnit.Framework;

namespace DORTATOR.Net
{
    [TestFixture]
    public class Tester
    {
        [SetUp]
        public void Init()
        {
        }

        [TearDown]
        public void Finish()
        {

        }

        /// <summary>
        /// Returns the text after the first "&lt;key&gt;" up to the next '&lt;' or the end, or an
        /// empty string if the tag is absent.
        /// </summary>
        private string getStringValue(string text,  string key) {

            string s = string.Empty;

            string pat = "<" + key + ">";
            

            int pos = text.IndexOf(pat);
            //如果没有找到,则返回
            if (pos < 0) return s;

            pos = pos + pat.Length;

            int endPos = pos;
            for(;endPos<text.Length;endPos++){
                if(text[endPos]=='<')
                    break;
            }

            

            // For "<TID>12345</TID>", pos becomes 5 and endPos stops at 10, giving "12345".
            return text.Substring(pos, endPos-pos);
 
        }

        [Test]
        public void XMLtest() {

            string xml = "<TID>12345</TID>";

            NUnit.Framework.Assert.AreEqual("12345", getStringValue(xml, "TID"));
        }

        [Test]
        public void testBase64(){

            string s1 = "123中国abc";
            // s2 is "123中" and s3 is "国abc"; each goes through separately, and the joined result
            // must equal s1.
            string s2 = s1.Substring(0, 4);
            string s3 = s1.Substring(4, 4);

            Console.WriteLine(s2);
            Console.WriteLine(s3);

            string base64_1 = DataPacketMgr.ToBase64String(s2);
            string base64_2 = DataPacketMgr.ToBase64String(s3);

            Console.WriteLine(base64_1);
            Console.WriteLine(base64_2);

            string s4 = DataPacketMgr.FromBase64String(base64_1 + base64_2);
            Console.WriteLine(s4);

            NUnit.Framework.Assert.AreEqual(s1, s4);
        }
    }
}
