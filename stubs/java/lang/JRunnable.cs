// Stand-in for the java layer's Runnable.
namespace java.lang
{
	public interface JRunnable
	{
		void Run();
	}
}
