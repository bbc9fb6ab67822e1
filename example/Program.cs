// Plays Unity's part for the message box: builds what the scene file would hold, runs frames in
// real time, turns typed lines into taps (an empty line) and skip (s), and prints what a player
// would see and hear whenever it changes.
// Arguments: [command tag, default Scene1] [instant] [start page, default -1].
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	//----------------------------------------//
	// The scene's objects; the start component's fields are set before it becomes active.
	public static MessageBox_Start Build(string m_SearchCommandTag, bool m_PlayTextAnimation, int m_StartTextArrayIndex)
	{
		GameObject go = new GameObject("MessageBox");
		go.SetActive(false);
		MessageBox_Start box = go.AddComponent<MessageBox_Start>();
		box.goMessageBoxParent = new GameObject("MessageBoxParent");
		box.goBox_Name = new GameObject("Box_Name");
		box.TextJp_Name = new GameObject("Text_Name").AddComponent<Text>();
		box.TextJp_Massage = new GameObject("Text_Massage").AddComponent<Text>();
		box.Tr_CharacterInstans = new GameObject("CharacterInstans").transform;
		box.SearchCommandTag = m_SearchCommandTag;
		box.PlayTextAnimation = m_PlayTextAnimation;
		box.StartTextArrayIndex = m_StartTextArrayIndex;
		// The scene appears on the first frame after this, not here: goBox_Name is still inactive
		// when Build returns.
		go.SetActive(true);
		return box;
	}

	//----------------------------------------//
	// What a player sees and hears, one line a thing.
	public static Dictionary<string, string> View(MessageBox_Start m_Box)
	{
		Dictionary<string, string> view = new Dictionary<string, string>();
		if(m_Box.goMessageBoxParent.activeSelf)
		{
			view["name"] = m_Box.goBox_Name.activeSelf ? m_Box.TextJp_Name.text : "(hidden)";
			view["text"] = m_Box.TextJp_Massage.text;
			View_Chara(view, "left", m_Box.C_ObjCharacter.CharaLeft);
			View_Chara(view, "centre", m_Box.C_ObjCharacter.CharaCentral);
			View_Chara(view, "right", m_Box.C_ObjCharacter.CharaRight);
		}
		foreach(KeyValuePair<string, AudioManager.ClassSound> sound in AudioManager.Instance.SoundList)
		{
			if(sound.Value.Source.isPlaying)
			{
				view["sound " + sound.Key] = sound.Value.Source.loop ? "playing, looping" : "playing";
			}
		}
		return view;
	}

	private static void View_Chara(Dictionary<string, string> m_View, string m_Slot, GameObject m_Chara)
	{
		// An empty or hidden slot gets no entry, so the main loop prints it as gone.
		if(null != m_Chara && m_Chara.activeSelf)
		{
			tk2dSprite sprite = m_Chara.GetComponent<tk2dSprite>();
			Transform tr = m_Chara.transform;
			m_View["portrait " + m_Slot] = string.Format("{0} at ({1}, {2}) scale ({3}, {4}) sprite {5} brightness {6} sorting {7}",
				m_Chara.name, tr.localPosition.x, tr.localPosition.y, tr.localScale.x, tr.localScale.y,
				sprite.spriteName, sprite.color[0], sprite.SortingOrder);
		}
	}

	//----------------------------------------//
	public static void Main(string[] m_Args)
	{
		int page = -1;
		// The page is the last argument only when there are two or more and it is not instant.
		// "Scene2 1" and "Scene2 instant 1" give page 1, and "Scene2 instant" gives -1. A
		// non-number here throws.
		if(1 < m_Args.Length && "instant" != m_Args[m_Args.Length - 1])
		{
			page = int.Parse(m_Args[m_Args.Length - 1]);
		}
		// Text types out unless instant appears anywhere among the arguments.
		MessageBox_Start box = Build((0 < m_Args.Length) ? m_Args[0] : "Scene1", Array.IndexOf(m_Args, "instant") < 0, page);

		BlockingCollection<string> input = new BlockingCollection<string>();
		// ReadLine blocks, so it runs on its own thread and frames keep running between lines. As
		// a background thread it does not hold the process open.
		new Thread(() =>
		{
			for(string line = Console.ReadLine(); null != line; line = Console.ReadLine())
			{
				// Trimming makes a line of spaces count as a tap.
				input.Add(line.Trim());
			}
			// End of input marks the queue complete. The loop then ends once every queued line is
			// taken.
			input.CompleteAdding();
		}) { IsBackground = true }.Start();

		Dictionary<string, string> shown = new Dictionary<string, string>();
		Stopwatch clock = Stopwatch.StartNew();
		float last = 0f;
		string line;
		while(true)
		{
			float now = (float)clock.Elapsed.TotalSeconds;
			// Each frame advances by the real time since the previous one.
			MonoBehaviour.StepFrame(now - last);
			last = now;

			Dictionary<string, string> view = View(box);
			foreach(KeyValuePair<string, string> item in view)
			{
				if(false == shown.ContainsKey(item.Key) || item.Value != shown[item.Key])
				{
					Console.WriteLine(item.Key + ": " + item.Value);
				}
			}
			foreach(string key in shown.Keys)
			{
				if(false == view.ContainsKey(key))
				{
					// A key missing from this frame's view has vanished since the last print.
					Console.WriteLine(key + ": " + (key.StartsWith("sound") ? "stopped" : "gone"));
				}
			}
			shown = view;

			// This is checked after printing so the final state is shown before leaving.
			if(false == box.goMessageBoxParent.activeSelf)
			{
				Console.WriteLine("(the message box is closed)");
				break;
			}
			if(input.IsCompleted)
			{
				break;
			}

			// The 16 ms wait paces idle frames at about 60 a second. Lines other than s or empty
			// are ignored.
			if(input.TryTake(out line, 16))
			{
				if("s" == line)
				{
					box.Event_Skip();
				}
				else if(string.Empty == line)
				{
					box.Event_Tap();
				}
			}
		}
	}
}
