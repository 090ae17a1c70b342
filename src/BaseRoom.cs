using UnityEngine;

/// <summary>
/// 房间基类
/// </summary>
public class BaseRoom : MonoBehaviour
{
    /// <summary>
    /// Shows the room and clears what a replay must not keep: the items in the bar and the joke text.
    /// </summary>
    public virtual void Open()
    {
        gameObject.SetActive(true);
        DragItemRoot.ins.ClearAll();
        TextManager.ins.Clear();
    }

    public void SetIndex(GameObject[] gameObjects, int index)
    {
        for (int i = 0; i < gameObjects.Length; i++)
        {
            gameObjects[i].SetActive(index == i);
        }
    }

    public void ShowFail()
    {
        TimerManager.AddDelayTimer(name + "fail", 1, (args) =>
        {
            UIManager.CreatePanel<FailPanel>();
        });
    }

    public void ShowWin()
    {
        TimerManager.AddDelayTimer(name + "success", 1, (args) =>
        {
            UIManager.CreatePanel<SuccessPanel>();
        });
    }
}
