using Xunit;
namespace WELTEVIA.Tests { public class Smoke { [Fact] public void Runs() { Assert.True(true); } } }
