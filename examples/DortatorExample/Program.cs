/*
 * Runs one request from the command line. With "db" first it saves a Product through DbContainer
 * and reads it back in a second session. Otherwise it builds a DTO from the name=value arguments
 * and hands it to the service named by the first argument through SimpleContainer.handle, then
 * prints each response parameter or a no-answer line.
 */
using System;
using System.Collections;
using DORTATOR.Demo.Components;
using DORTATOR.Utility;
using NHibernate;

namespace DORTATOR.Example
{
    /// <summary>
    /// DortatorExample SERVICE name=value ...  : SimpleContainer.handle, prints the answer
    /// DortatorExample db NAME PRICE STOCK     : DbContainer, saves a Product and reads it back
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            if (args[0] == "db")
            {
                saveProduct(args[1], int.Parse(args[2]), int.Parse(args[3]));
                return;
            }
            ParametersHelper ph = new ParametersHelper();
            for (int i = 1; i < args.Length; i++)
            {
                // Each argument is split at its first '=', so "F(x,y)=x*y" gives the name F(x,y)
                // and the value x*y; any later '=' stays in the value.
                int pos = args[i].IndexOf('=');
                ph.addParameter(new Parameter(args[i].Substring(0, pos), args[i].Substring(pos + 1)));
            }
            DTO dto = new DTO();
            dto.setInputData(ph.Items, null);

            SimpleContainer container = new SimpleContainer(new Hashtable());
            DTO result = container.handle(args[0], dto);
            if (result == null)
                Console.WriteLine("No answer from " + args[0]);
            else
                foreach (Parameter p in result.ResponseArgs)
                    Console.WriteLine(p.Name + "=" + p.Value);
            container.Dispose();
        }

        static void saveProduct(string name, int price, int stock)
        {
            DbContainer container = new DbContainer(new Hashtable());
            // The tables are created before the first session opens, so Save has a table to write
            // to.
            container.createTables("DB1");
            using (ISession session = container.getSession("DB1"))
            {
                session.Save(new Product(name, price, stock));
                session.Flush();
            }
            // The read uses a new session, so the product comes from the database by its name
            // rather than from the first session's cache.
            using (ISession session = container.getSession("DB1"))
            {
                Product prd = session.Get<Product>(name);
                Console.WriteLine("Read back: {0}, price {1}, stock {2}", prd.Name, prd.Price, prd.Stocks);
            }
            container.Dispose();
        }
    }
}
