/*
 * Registers EmailSender under the name "dortator.email_sender" in a SimpleContainer, keeps running
 * until a "q" line is read, then disposes the container.
 */
using System;
using System.Collections;

using DORTATOR.Demo.Services;
using DORTATOR.Interface;
namespace DORTATOR.Demo
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Hashtable cfg = new Hashtable();
            cfg.Add("dortator.email_sender", typeof(EmailSender));
            SimpleContainer container = new SimpleContainer(cfg);
            while(Console.ReadLine()!="q")
            { 
            }
            container.Dispose();
        }
    }
}
