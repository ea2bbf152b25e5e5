/*
 * Immutable pair holding a word's prefix and suffix; the constructor takes the prefix first and
 * the suffix second.
 */
namespace reading.Scripts.Models.Rocket
{
	public class SuffixPrefixPair
	{
		private readonly string _suffix;
		private readonly string _prefix;

		public string Prefix { get { return _prefix; } }
		public string Suffix { get { return _suffix; } }

		public SuffixPrefixPair(string prefix, string suffix)
		{
			_suffix = suffix;
			_prefix = prefix;
		}
	}
}
