/// <summary>
/// Sets a translated title from key id and a description from key id + "Description", then calls
/// the base Open to set isOpen and play the open animation.
/// </summary>
public class StatDescriptionPopup : PopUp
{
    public void Open(string id)
    {
        title.text = Translator.TranslateText(id);
        description.text = Translator.TranslateText(id + "Description");
        Open();
    }
}
