using UnityEngine;
/// <summary>
///扩展mono 
/// </summary>
public class EXMono : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Extension base; Update is virtual so subclasses can override it.
    /// </summary>
    protected virtual bool Update()
    {
        return true;
    }
}
