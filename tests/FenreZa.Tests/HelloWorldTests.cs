/*
 * Checks that MesWebService.HelloWorld returns the fixed text "Hello World".
 */
using Xunit;

namespace FenreZa.Tests
{
    public class HelloWorldTests
    {
        [Fact]
        public void HelloWorld_answers()
        {
            Assert.Equal("Hello World", new MesWebService().HelloWorld());
        }
    }
}
