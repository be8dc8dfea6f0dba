/*
 * Chooses the market and profile base URIs from one production flag at construction; both are set
 * only here and are read by the client to build its two REST executors.
 */
using System;

namespace Dalnerix.SSO.Client
{
    internal class CSMAddresses
    {
        public Uri ProfileBase { get;  private set; }
        public Uri CSMBase { get; private set; }
    
        public CSMAddresses(bool isProductionEnvironment)
        {
            if (isProductionEnvironment)
            {
                CSMBase = new Uri("https://www.cloud-market.example/market/"); 
                ProfileBase = new Uri("https://www.cloud-profile.example/profile/v1/");
            }
            else
            {
                CSMBase = new Uri("http://tst.cloud-services.example/csm");
                ProfileBase = new Uri("http://tst.cloud-services.example/profile");
            }
        }

        private CSMAddresses()
        {

        }
    }
}
