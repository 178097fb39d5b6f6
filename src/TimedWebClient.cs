/*
 * A WebClient that copies its Timeout, in milliseconds, onto every request it creates.
 */
using System;
using System.Net;

namespace SchaedelSchaedelSchaedel
{
    public class TimedWebClient : WebClient
    {
        public int Timeout { get; set; }

        public TimedWebClient()
        {
            this.Timeout = 600000; // 10 minutes        
        }

        /// <summary>
        /// Runs for each download, so a changed Timeout applies to later requests.
        /// </summary>
        protected override WebRequest GetWebRequest(Uri address)
        {
           var result = base.GetWebRequest(address);
           result.Timeout = this.Timeout;
           return result;
        }
    }
}
