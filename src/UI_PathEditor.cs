/*
 * Connects named buttons to the PathGenerator on the same GameObject. Each button handler calls
 * one or more generator methods and then RefreshBtnStatus, which passes visibility flags to Show
 * based on IsStart, IsPause and IsFinish.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(PathGenerator))]
public class UI_PathEditor : IUIWidget
{
    private enum TAG_LIST
    {
        StartBtn,
        ForwardBtn,
        BackwardBtn,
        PauseBtn,
        StopBtn,
        ResetBtn,
        TestPlayBtn,
    }

    private PathGenerator pathGenerator;

    private void Awake()
    {
        Install(typeof(TAG_LIST));

        pathGenerator = GetComponent<PathGenerator>();

        AddButtonOnClick(TAG_LIST.StartBtn.ToString(), () =>
        {
            if (pathGenerator.IsPause)
            {
                pathGenerator.ResumeRoad();
            }
            else
            {
                pathGenerator.StartMove();
            }
            RefreshBtnStatus();
        });

        AddButtonOnClick(TAG_LIST.ForwardBtn.ToString(), () =>
        {
            pathGenerator.ForwardRoad();
            RefreshBtnStatus();
        });

        AddButtonOnClick(TAG_LIST.BackwardBtn.ToString(), () =>
        {
            pathGenerator.BackwardRoad();
            RefreshBtnStatus();
        });

        // Pausing before stopping leaves IsPause true, so after this the forward and backward
        // buttons stay shown for stepping through the finished road.
        AddButtonOnClick(TAG_LIST.StopBtn.ToString(), () =>
        {
            pathGenerator.PauseRoad();
            pathGenerator.StopMove();
            pathGenerator.SaveData();
            RefreshBtnStatus();
        });

        AddButtonOnClick(TAG_LIST.PauseBtn.ToString(), () =>
        {
            pathGenerator.PauseRoad();
            RefreshBtnStatus();
        });
        // Pauses, then reloads the active scene through a SceneLoadArg event.
        AddButtonOnClick(TAG_LIST.ResetBtn.ToString(), () =>
        {
            pathGenerator.PauseRoad();
            pathGenerator.Restart();
        });
        AddButtonOnClick(TAG_LIST.TestPlayBtn.ToString(), () =>
        {
            pathGenerator.TestPlay();
        });
    }

    private void Start()
    {
        RefreshBtnStatus();
    }

    private void RefreshBtnStatus()
    {
        // Before a run, only Start is shown of these five. After the stop button, IsStart, IsPause
        // and IsFinish are all true, so only Forward and Backward show. ResetBtn and TestPlayBtn
        // are never changed here.
        Show(TAG_LIST.StartBtn.ToString(), (!pathGenerator.IsStart || pathGenerator.IsPause) && !pathGenerator.IsFinish);
        Show(TAG_LIST.StopBtn.ToString(), pathGenerator.IsStart && !pathGenerator.IsFinish && !pathGenerator.IsPause);
        Show(TAG_LIST.PauseBtn.ToString(), pathGenerator.IsStart && !pathGenerator.IsPause);
        Show(TAG_LIST.ForwardBtn.ToString(), (pathGenerator.IsStart || pathGenerator.IsFinish) && pathGenerator.IsPause);
        Show(TAG_LIST.BackwardBtn.ToString(), (pathGenerator.IsStart || pathGenerator.IsFinish) && pathGenerator.IsPause);
    }
}
