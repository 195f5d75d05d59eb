namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The credits: their texts and the button back to Title.
        /// </summary>
        static void BuildCredits()
        {
            CreditsUIControl ui = Add<CreditsUIControl>("CreditsUI");
            Label("Title", ui.gameObject, "Credits");
            Label("Names", ui.gameObject, "Design, art, code and sound: the studio team");
            Add<UnityEngine.UI.Button>("ReturnBtn", ui.gameObject);
        }
    }
}
