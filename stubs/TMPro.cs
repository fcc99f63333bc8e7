// Stand-in for TextMeshPro (TMPro): not TextMeshPro. A text and an input field are components
// holding their text; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Behaviour { public string text = ""; }
    public class TMP_InputField : Behaviour { public string text = ""; }
}
