// Stand-in for Aspose.Words' License. Its licence can't be had, so SetLicense fails as Aspose.Words does when
// no licence file is there: a null stream (the licence resource is missing) or any other content is refused.
using System;
using System.IO;

namespace Aspose.Words
{
    public class License
    {
        public void SetLicense(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            throw new InvalidOperationException("The license is not valid for this product.");
        }
    }
}
