// A stand-in for TextMeshPro's UI text: only the text that the scripts set.
namespace TMPro;

public class TextMeshProUGUI : UnityEngine.Component
{
    public string text;
}
