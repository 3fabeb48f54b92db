// Stand-in for the engine's UI components: texts, images and input fields (the engine cannot be had here).
namespace UnityEngine.UI;

public class Graphic : MonoBehaviour
{
    public Color color = new(1, 1, 1);
}

public class Text : Graphic
{
    public string text = "";
}

public class Image : Graphic
{
    public Sprite sprite;
}

public class InputField : MonoBehaviour
{
    public string text = "";
}
