/*
 * Debug tools kept as a MonoBehaviourSingleton. It builds a text report from device, physics, time
 * and manager data, and times code with a stopwatch. It keeps a fake key state, logged on every
 * change through FakeKeyType, plus switches for an AI flag, game speed, the console and saved
 * data. Speed changes scale the time scale captured in Awake, and the keyboard check reads the
 * IMGUI event being processed.
 */
namespace hawk
{
    using System.Linq;
    using System.Collections;
    using UnityEngine;
    using System.Collections.Generic;
    using Stopwatch = System.Diagnostics.Stopwatch;

    public class Debugger : MonoBehaviourSingleton<Debugger>
    {
        /// <summary>
        /// One shared stopwatch, so a second StartTime restarts the measurement and timings cannot
        /// be nested.
        /// </summary>
        private Stopwatch stopWatch = new Stopwatch();
        private bool isNormalSpeed = true;

        public enum FAKE_KEY_TYPE
        {
            NONE,
            DOWN,
            UP
        }

        /// <summary>
        /// Public field: writing it directly skips the logging in the FakeKeyType setter.
        /// </summary>
        public FAKE_KEY_TYPE fakeKeyType = FAKE_KEY_TYPE.NONE;
        public bool DebugOpenAI = false;
        public float normaiTimeScale;

        public string GetDebugString()
        {
            string debugInfo = "系统信息:";
            debugInfo += "\n" + "deviceName:" + SystemInfo.deviceName;
            debugInfo += "\n" + "deviceModel:" + SystemInfo.deviceModel;
            debugInfo += "\n" + "processorType:" + SystemInfo.processorType;
            debugInfo += "\n" + "graphicsDeviceName:" + SystemInfo.graphicsDeviceName;
            debugInfo += "\n" + "systemMemorySize:" + SystemInfo.systemMemorySize;
            debugInfo += "\n调试信息:";
            debugInfo += "\n" + "Debug Mode:" + GameUtil.isDebugBuild();
            debugInfo += "\n" + "Gravity:" + Physics.gravity;
            debugInfo += "\n" + "Time Scale:" + Time.timeScale;
            if (GameManager.Instance)
            {
                debugInfo += "\n" + GameManager.Instance.GetDebugInfo();
            }

            // Scans the loaded scene for active AIPlayer objects on every call and adds one line
            // per AI.
            var ais = FindObjectsOfType<AIPlayer>().ToList();
            ais.ForEach(ai => { debugInfo += "\n" + ai.GetDebugString(); });
            // The ADManager line is added without a presence check, unlike the GameManager and
            // ShopManager lines.
            debugInfo += "\n" + MonoBehaviourSingleton<ADManager>.GetSingleton().GetDebugInfo();
            if (BaseObserver.GetSingleton<ShopManager>())
            {
                debugInfo += "\n" + BaseObserver.GetSingleton<ShopManager>().GetDebugString();
            }

            return debugInfo;
        }

        public void StartTime()
        {
            stopWatch.Restart();
        }

        public double StopTime(string debugFlat = "Cost Time")
        {
            stopWatch.Stop();
            // Milliseconds since the last StartTime, also logged as a warning such as "Cost
            // Time:12.5".
            double cost = stopWatch.Elapsed.TotalMilliseconds;
            GameUtil.LogWarning("Diagnostics", string.Format("{0}:{1}", debugFlat, cost));
            return cost;
        }

        public void SetFakeKeyDown()
        {
            FakeKeyType = FAKE_KEY_TYPE.DOWN;
        }

        public void SetFakeKeyUp()
        {
            FakeKeyType = FAKE_KEY_TYPE.UP;
            // UP lasts only 0.1 seconds of scaled time before ResetFakeKey sets NONE. DOWN stays
            // until something changes it.
            Invoke("ResetFakeKey", 0.1f);
        }

        public void ResetFakeKey()
        {
            // Cancelling first means a direct call also drops a reset still pending from
            // SetFakeKeyUp.
            CancelInvoke("ResetFakeKey");
            FakeKeyType = FAKE_KEY_TYPE.NONE;
        }

        public FAKE_KEY_TYPE FakeKeyType
        {
            get { return fakeKeyType; }
            set
            {
                GameUtil.LogWarning("Debugger", "Set FakeKeyType=" + value);
                fakeKeyType = value;
            }
        }

        /// <summary>
        /// Test helper. It closes the finish screen if it is open, then sends a made-up finish
        /// event for level 1. The event carries one note reward of 32, full progress (1f becomes
        /// 100), 40 notes and every level item marked unlocked.
        /// </summary>
        IEnumerator WaitTestFunction()
        {
            UIGameFinish ui = MonoBehaviourSingleton<UISystem>.GetSingleton().getWidgetByClass<UIGameFinish>();
            if (ui)
            {
                ui.CloseSelf();
            }

            LevelInfo levelInfo = MonoBehaviourSingleton<LevelManager>.GetSingleton().GetLevel(1);
            List<GameConfigReward> rewards = new List<GameConfigReward>();
            GameConfigReward rw = new GameConfigReward();
            rw.typeId = GameConfig.getConfig().constants.TYPE_NOTE;
            rw.value = 32;
            rewards.Add(rw);
            Dictionary<int, bool> unlockDic = new Dictionary<int, bool>();
            // Dictionary.Add throws if two level items share a typeId.
            levelInfo.LevelItems.ForEach(c => { unlockDic.Add(c.typeId, true); });
            GameFinishArg gameFinish = new GameFinishArg(levelInfo, 1f, rewards, true, 40, false, unlockDic);
            gameFinish.SendEvent();
            yield return 0;
        }

        private void Awake()
        {
            normaiTimeScale = Time.timeScale;
        }

        public void DeleteUserData()
        {
            // Deletion runs only from the yes callback; the no button has no action.
            GameUIUtil.showDialog("删除所有存档？", "LB_YES", () =>
            {
                // Removes the files under the persistent data path and all PlayerPrefs, then
                // quits. Application.Quit does nothing in the editor.
                GameUtil.DeleteFilesInPath(Application.persistentDataPath);
                PlayerPrefs.DeleteAll();
                Application.Quit();
            }, "LB_NO", null);
        }

        public void DebugConsole()
        {
            MonoBehaviourSingleton<UISystem>.GetSingleton().UpdateConsole();
        }

        public void ToggleOpenAI()
        {
            DebugOpenAI = !DebugOpenAI;
        }

        public void AddSpeed()
        {
            // Both speed methods flip the same flag, so each call alternates with the baseline.
            // With a baseline of 1, AddSpeed gives 2 and then 1 again. SlowSpeed gives 0.1, and an
            // AddSpeed right after it restores 1 instead of doubling.
            isNormalSpeed = !isNormalSpeed;
            if (isNormalSpeed)
            {
                Time.timeScale = normaiTimeScale;
            }
            else
            {
                Time.timeScale = normaiTimeScale * 2;
            }
        }

        public void SlowSpeed()
        {
            isNormalSpeed = !isNormalSpeed;
            if (isNormalSpeed)
            {
                Time.timeScale = normaiTimeScale;
            }
            else
            {
                Time.timeScale = normaiTimeScale / 10;
            }
        }

        /// <summary>
        /// Checks whether the current IMGUI event matches the key and event type, optionally with a
        /// modifier; that event exists only during OnGUI. On a match it logs the combination,
        /// consumes the event with Use so later GUI code sees it as used, and returns true.
        /// </summary>
        private bool isCombinationKey(EventModifiers prekey, KeyCode postkey, EventType postkeyevent)
        {
            if (Event.current == null)
            {
                return false;
            }

            if (prekey != EventModifiers.None)
            {
                // Matches when any bit of prekey is held, so a mask of several modifiers needs
                // only one of them.
                bool isprekey = ((Event.current.modifiers & prekey) != 0);
                if (isprekey)
                {
                    // rawType ignores whether the event was already used, so this still matches
                    // after other GUI code has consumed it.
                    if (Event.current.rawType == postkeyevent && Event.current.keyCode == postkey)
                    {
                        Event.current.Use();
                        if (postkey != KeyCode.None)
                            Debug.Log(string.Format("{0} + {1}", prekey.ToString(), postkey.ToString()));
                        else
                            Debug.Log(string.Format("{0} + {1}", prekey.ToString(), postkeyevent.ToString()));
                        return true;
                    }
                }
            }
            else
            {
                // With no modifier requested, modifiers are not checked at all, so Shift+F also
                // matches F.
                if (Event.current.rawType == postkeyevent && Event.current.keyCode == postkey)
                {
                    Event.current.Use();
                    if (postkey != KeyCode.None)
                        Debug.Log(string.Format("{0}", postkey.ToString()));
                    else
                        Debug.Log(string.Format("{0}", postkeyevent.ToString()));
                    return true;
                }
            }

            return false;
        }
    }
}
