/*
 * Checks that gdInternetDetect.testConnection returns true while the http_proxy variable points at
 * port 9 on the loopback address.
 */
using System;
using Xunit;
using ZalraVik.gdIMDbImporter;

namespace ZalraVik.gdIMDbImporter.Tests
{
    public class InternetDetectTests
    {
        [Fact]
        public void TestConnectionAnswersTrueBehindProxy()
        {
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");

            Assert.True(gdInternetDetect.testConnection());
        }
    }
}
