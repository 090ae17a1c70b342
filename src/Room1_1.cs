/*
 * Runs a room in which a cloud drifts each frame and the outcome depends on whether UseUmberlla
 * was accepted before the cloud passes. Rain starts once the cloud's x falls below startRainX.
 * Passing failueX while still in defalt fails the room, and passing successX in openUmber stops
 * the rain, fades in the rainbow and succeeds. Open resets the cloud, state, rain and rainbow, and
 * sets the static instance that Umberlla calls.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Room1_1 : BaseRoom
{
    public enum Room1_1State
    {
        defalt,
        openUmber,
        fail,
        success,
    }

    public static Room1_1 ins;

    public BaseRoom nextRoom;

    public Image defaltSprite;
    public Image openUmberSprite;
    public Image failSprite;
    public Image successSprite;

    public Room1_1State room1_1State;

    public RectTransform cloudRectTransform;

    public Vector3 cloudStartPos;
    public Vector3 cloudSpeed;

    public float startRainX;
    public float failueX;
    public float successX;

    public bool raining;

    public DragItem Umberlla;

    public Sprite UmberllaTipsprite;

    public Image rainbow;

    public RainFactory rainFactory;

    public GameObject UmberllaInScene;

    public override void Open()
    {
        base.Open();
        SoundControl.Instance.StopSound("1_Rain");
        ins = this;
        raining = false;
        cloudRectTransform.anchoredPosition3D = cloudStartPos;
        UmberllaInScene.SetActive(true);
        SetChildState(Room1_1State.defalt);
        rainFactory.StopRain();
        rainbow.color = new Color(1, 1, 1, 0);
    }

    /// <summary>
    /// Thresholds trigger only as x falls below them. Example: start x 800, speed x -100 and
    /// startRainX 500 start the rain after about 3 seconds.
    /// </summary>
    private void Update()
    {
        cloudRectTransform.anchoredPosition3D += cloudSpeed * Time.deltaTime;
        if (!raining)
        {
            if (cloudRectTransform.anchoredPosition.x < startRainX)
            {
                raining = true;
                rainFactory.StartRain();
                SoundControl.Instance.PlaySound("1_Rain");
            }
        }
        if (cloudRectTransform.anchoredPosition.x < failueX && room1_1State == Room1_1State.defalt)
        {
            // Leaving defalt makes this block run once; the panel opens after a delay of 1.
            SetChildState(Room1_1State.fail);
            TimerManager.AddDelayTimer("Room1_1fail", 1, (args) =>
            {
                UIManager.CreatePanel<FailPanel>();
            });
        }
        if (cloudRectTransform.anchoredPosition.x < successX && room1_1State == Room1_1State.openUmber)
        {
            // The state change to success keeps this block from repeating while the cloud keeps
            // moving.
            rainFactory.StopRain();
            SoundControl.Instance.StopSound("1_Rain");
            SetChildState(Room1_1State.success);
            rainbow.DOFade(1, 0.5f);
            SoundControl.Instance.PlaySound("1_Rainbow");
            TimerManager.AddDelayTimer("Room1_1success", 1, (args) =>
            {
                UIManager.CreatePanel<SuccessPanel>();
            });
        }
    }

    /// <summary>
    /// The item reaches the drag bar only when the tip panel's callback runs.
    /// </summary>
    public void GetUmbertlla()
    {
        UmberllaInScene.SetActive(false);
        TipPanel.ins.Show(UmberllaTipsprite, () =>
        {
            DragItemRoot.ins.AddItem(Umberlla);
        });
    }

    /// <summary>
    /// Accepts only from defalt, so a second use, or a use after failing, returns false and the
    /// drag counts as wrong.
    /// </summary>
    public bool UseUmberlla()
    {
        if (room1_1State == Room1_1State.defalt)
        {
            SoundControl.Instance.PlaySound("1_OpenUmberlla");
            SetChildState(Room1_1State.openUmber);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Exactly one of the four images stays visible, matching the new state.
    /// </summary>
    public void SetChildState(Room1_1State _room1_1State)
    {
        room1_1State = _room1_1State;
        defaltSprite.gameObject.SetActive(_room1_1State == Room1_1State.defalt);
        openUmberSprite.gameObject.SetActive(_room1_1State == Room1_1State.openUmber);
        failSprite.gameObject.SetActive(_room1_1State == Room1_1State.fail);
        successSprite.gameObject.SetActive(_room1_1State == Room1_1State.success);
    }

    public void OnDisable()
    {
        rainFactory.StopRain();
    }

}
