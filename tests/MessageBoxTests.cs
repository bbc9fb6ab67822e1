using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class MessageBoxTests
{
	public class EndReceiver : MonoBehaviour
	{
		public int Count = 0;

		void OnTextEnd()
		{
			Count++;
		}
	}

	// The scene as the example builds it, after its first frame.
	private static MessageBox_Start Start(string m_SearchCommandTag, bool m_PlayTextAnimation = true, int m_StartTextArrayIndex = -1)
	{
		MessageBox_Start box = Host.Build(m_SearchCommandTag, m_PlayTextAnimation, m_StartTextArrayIndex);
		// The box's start runs on this frame, not in Build.
		MonoBehaviour.StepFrame(0f);
		return box;
	}

	private static tk2dSprite Sprite(GameObject m_Chara)
	{
		return m_Chara.GetComponent<tk2dSprite>();
	}

	[Fact]
	public void StartShowsTheSceneTypedAtTheRowSpeedOrAtOnce()
	{
		MessageBox_Start box = Host.Build("Scene2", true, -1);
		Assert.False(box.goBox_Name.activeSelf);

		MonoBehaviour.StepFrame(0f);
		Assert.True(box.goBox_Name.activeSelf);
		Assert.Equal("ハルト", box.TextJp_Name.text);
		Assert.Equal("屋", box.TextJp_Massage.text);
		// Speed 100: 0.08 s a character.
		MonoBehaviour.StepFrame(0.05f);
		Assert.Equal("屋", box.TextJp_Massage.text);
		// 0.10 s in total passes 0.08 s, so exactly one more character shows.
		MonoBehaviour.StepFrame(0.05f);
		Assert.Equal("屋上", box.TextJp_Massage.text);

		// Without animation the whole page shows at once. In the sheet's text, @ becomes a line
		// break and # ends the page.
		Assert.Equal("屋上は\n風が気持ちいいな。", Start("Scene2", false).TextJp_Massage.text);
	}

	[Fact]
	public void TapFinishesThePageThenGoesToTheNextPageAndRowAndClosesOnTextEnd()
	{
		MessageBox_Start box = Start("Scene2");
		// The first tap only finishes typing the current page.
		box.Event_Tap();
		Assert.Equal("屋上は\n風が気持ちいいな。", box.TextJp_Massage.text);
		// The next tap opens the next page, which starts typing again from its first character.
		box.Event_Tap();
		Assert.Equal("…", box.TextJp_Massage.text);
		box.Event_Tap();
		box.Event_Tap();
		Assert.Equal("アオイ", box.TextJp_Name.text);
		box.Event_Tap();
		Assert.True(box.goMessageBoxParent.activeSelf);

		// This tap closes the box and clears the portraits.
		box.Event_Tap();
		Assert.False(box.goMessageBoxParent.activeSelf);
		Assert.Null(box.C_ObjCharacter.CharaCentral);
		Assert.Null(box.C_ObjCharacter.CharaRight);
	}

	[Fact]
	public void SkipClosesAtOnce()
	{
		MessageBox_Start box = Start("Scene1");
		box.Event_Skip();
		Assert.False(box.goMessageBoxParent.activeSelf);
		Assert.Null(box.C_ObjCharacter.CharaLeft);
	}

	[Fact]
	public void AutoNextRowGoesOnWithoutATap()
	{
		Assert.Equal("あ、ハルトくん!\n待ってたよ。", Start("Scene1", false).TextJp_Massage.text);
	}

	[Fact]
	public void PortraitsStandInTheirSlotsAndMoveDimAndHide()
	{
		MessageBox_Start box = Start("Scene1", false);
		GameObject left = box.C_ObjCharacter.CharaLeft;
		Assert.Equal("Aoi", left.name);
		Assert.Same(box.Tr_CharacterInstans, left.transform.parent);
		Assert.Equal(-3.5f, left.transform.localPosition.x);
		Assert.Equal(-1f, left.transform.localPosition.y);
		Assert.Equal("110", Sprite(left).spriteName);
		Assert.Equal(255, Sprite(left).color[0]);

		box.Event_Tap();
		GameObject right = box.C_ObjCharacter.CharaRight;
		Assert.Equal(3.2f, right.transform.localPosition.x);
		// A negative x scale mirrors the portrait in the right slot.
		Assert.Equal(-1f, right.transform.localScale.x);
		Assert.Equal("011", Sprite(right).spriteName);
		Assert.Equal(255, Sprite(right).color[0]);
		// The character not speaking is dimmed to 150 and drawn behind.
		Assert.Equal(150, Sprite(left).color[0]);
		Assert.Equal(1, Sprite(left).SortingOrder);

		// The same character moves from the left to the centre.
		box.Event_Tap();
		Assert.Null(box.C_ObjCharacter.CharaLeft);
		Assert.Equal("210", Sprite(box.C_ObjCharacter.CharaCentral).spriteName);

		box.Event_Tap();
		Assert.False(box.C_ObjCharacter.CharaCentral.activeSelf);
		Assert.False(box.C_ObjCharacter.CharaRight.activeSelf);
	}

	[Fact]
	public void SoundsPlayAndStopAsTheRowsSay()
	{
		// The audio manager is shared by all tests. Resetting it keeps sounds from earlier tests
		// out of this one.
		AudioManager.Instance._Destroy(true);
		MessageBox_Start box = Start("Scene1", false);
		Dictionary<string, AudioManager.ClassSound> sounds = AudioManager.Instance.SoundList;
		// The SE of row 2 leaves the BGM of row 1 playing.
		Assert.True(sounds["BGM_School"].Source.isPlaying);
		Assert.True(sounds["BGM_School"].Source.loop);
		Assert.True(sounds["SE_Door"].Source.isPlaying);
		Assert.False(sounds["SE_Door"].Source.loop);

		box.Event_Tap();
		Assert.True(sounds["SE_ButtonTap"].Source.isPlaying);

		// StopEffectSound
		box.Event_Tap();
		Assert.False(sounds["SE_Door"].Source.isPlaying);
		Assert.False(sounds["SE_ButtonTap"].Source.isPlaying);
		Assert.True(sounds["BGM_School"].Source.isPlaying);

		// Cleared, it mutes only the next tap's sound, and that tap sets it back.
		box.TapSoundPlay = false;
		box.Event_Tap();
		Assert.False(sounds["SE_ButtonTap"].Source.isPlaying);
		Assert.True(box.TapSoundPlay);

		// StopSound for the BGM and the SE
		box.Event_Tap();
		Assert.False(sounds["BGM_School"].Source.isPlaying);
		Assert.False(sounds["SE_ButtonTap"].Source.isPlaying);
	}

	[Fact]
	public void UnknownCommandTagIsLogged()
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			Start("NoSuchScene");
		}
		finally
		{
			// The console is restored in finally so a throw cannot leave later tests writing into
			// log.
			Console.SetOut(console);
		}
		// An unknown tag is written to the console rather than thrown.
		Assert.Contains("TextView IndexOutOfRangeException", log.ToString());
	}

	[Fact]
	public void EndEventCallsTheFunctionSetOnTheTarget()
	{
		MessageBox_Start box = Start("Scene1");
		EndReceiver receiver = new GameObject("Receiver").AddComponent<EndReceiver>();
		box.Set_SendMessage(receiver.gameObject, "OnTextEnd");
		box.Event_Skip();
		Assert.Equal(1, receiver.Count);

		// After the reset, skipping calls no target.
		box.Set_SendMessage_Init();
		box.Event_Skip();
		Assert.Equal(1, receiver.Count);
	}

	[Fact]
	public void CentreAndRightSpeakersStandAtTheirOwnYInFront()
	{
		MessageBox_Start box = Start("Scene2", false);
		GameObject centre = box.C_ObjCharacter.CharaCentral;
		Assert.Equal(-0.3f, centre.transform.localPosition.y);
		Assert.Equal(3, Sprite(centre).SortingOrder);

		box.Event_Tap();
		box.Event_Tap();
		Assert.Equal(-1.2f, box.C_ObjCharacter.CharaRight.transform.localPosition.y);
		Assert.Equal(3, Sprite(box.C_ObjCharacter.CharaRight).SortingOrder);
		Assert.Equal(2, Sprite(centre).SortingOrder);
	}

	[Fact]
	public void PageArgumentResumesTheFirstRowAtThatPage()
	{
		// Page 1 is the part after # in the row's text.
		Assert.Equal("……寒くない?", Start("Scene2", false, 1).TextJp_Massage.text);
	}
}
