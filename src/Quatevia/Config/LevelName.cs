/*
 * Scene names as string constants, so code that loads scenes can refer to each level by one shared
 * spelling; each value equals its field name.
 */
using Quatevia.Config;

namespace Quatevia.Config
{
	public class LevelName
	{
        public const string Title = "Title";
        public const string Menu = "Menu";
        public const string MainGame = "MainGame";
        public const string ChoiceCharacter = "ChoiceCharacter";
        public const string Logo = "Logo";
        public const string Opening = "Opening";
        public const string Score = "Score";
		public const string GameOver = "GameOver";
		public const string Credits = "Credits";

	}
}
