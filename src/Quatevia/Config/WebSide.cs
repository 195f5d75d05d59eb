/*
 * Holds social-media page links as string constants: two Facebook fan-page links and one Twitter
 * link.
 */
namespace Quatevia.Config {
	public class WebSide {
		public const string FBFansURLEng = "https://www.facebook.com/examplestudio/?fref=ts";
		public const string FBFansURLChn  = "https://www.facebook.com/examplestudiocn/?fref=ts";
		public const string TwitterURL = "https://twitter.com/Example_Studio";
	}

}
