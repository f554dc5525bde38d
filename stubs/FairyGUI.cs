// Stand-in for FairyGUI's Timers, the one part of FairyGUI the game calls: a callback after an
// interval of game time, repeat times (0: for ever). A hidden object kept across scene loads drives
// them each frame, as the real library does.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public delegate void TimerCallback(object param);

    public class Timers
    {
        public static Timers inst = new Timers();

        public void Add(float interval, int repeat, TimerCallback callback) => TimersEngine.Add(interval, repeat, callback);
    }

    internal class TimersEngine : MonoBehaviour
    {
        private class Item
        {
            public float interval, elapsed;
            public int repeat;
            public TimerCallback callback;
        }

        private static TimersEngine current;
        private readonly List<Item> items = new List<Item>();

        internal static void Add(float interval, int repeat, TimerCallback callback)
        {
            if (current == null)
            {
                GameObject hidden = new GameObject("[FairyGUI.Timers]");
                DontDestroyOnLoad(hidden);
                current = hidden.AddComponent<TimersEngine>();
            }
            current.items.Add(new Item { interval = interval, repeat = repeat, callback = callback });
        }

        private void Update()
        {
            foreach (Item item in items.ToArray())
            {
                item.elapsed += Time.deltaTime;
                if (item.elapsed < item.interval)
                {
                    continue;
                }
                item.elapsed -= item.interval;
                if (--item.repeat == 0)
                {
                    items.Remove(item);
                }
                item.callback(null);
            }
        }

        private void OnDestroy() => current = null;
    }
}
