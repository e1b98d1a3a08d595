// Stand-in for the java layer's Integer: a boxed int and decimal parsing.
namespace java.lang
{
	public class JInteger
	{
		private readonly int value_;

		public JInteger(int value)
		{
			value_ = value;
		}
		public int IntValue()
		{
			return value_;
		}
		public static int ParseInt(string s)
		{
			return int.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
		}
		public static JInteger ValueOf(string s)
		{
			return new JInteger(ParseInt(s));
		}
		public static explicit operator int(JInteger i)
		{
			return i.value_;
		}
	}
}
