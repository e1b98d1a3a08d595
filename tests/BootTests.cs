using Xunit;

namespace tests
{
	public class BootTests
	{
		[Fact]
		public void Placeholder()
		{
		}
	}
}
