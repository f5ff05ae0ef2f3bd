using CaldaRen;
using Xunit;

namespace CaldaRen.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Calculates()
        {
            string msg;
            Assert.Equal("3", ProdHelper.Calculator("1+2", out msg).ToString());
        }
    }
}
