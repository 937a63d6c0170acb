/*
 * Checks the cinema scripts. TimeController drives child FadeControllers, AudioTimeTrigger and
 * DialogueSequence play clips at set times, and DialogueEntry parses dialogue CSV. DialogueBubble
 * lays out its parts, and there are click-to-continue components and a few plain data components.
 * Time moves either through Frames, with a step of 0.5 or 0.25 as its second argument, or through
 * direct SetTime calls. Results are read back from renderers, transforms, played-sound counts and
 * the log. The csv constant and the Trigger and Bubble helpers supply inputs that several tests
 * share.
 */
using System;
using System.IO;
using IXRORA;
using IXRORA.Cinema;
using UnityEngine;
using Xunit;

public class CinemaTests : Scene
{
	[Fact]
	public void TimeControllerRunsAfterItsDelayAndFadesRenderers()
	{
		var root = Make("Timeline", typeof(TimeController));
		root.GetComponent<TimeController>().delayBeforeStart = 1;
		var child = new GameObject("Sprite", typeof(Renderer), typeof(FadeController));
		child.transform.parent = root.transform;
		var fade = child.GetComponent<FadeController>();
		fade.fadeInDuration = 1;
		fade.fadeOutStartTime = 3;
		fade.smoothFade = false;
		root.SetActive(true);
		// After three half-second frames the controller's time reads 1 and the renderer is still
		// hidden. One frame later it shows at alpha 0.5, halfway through the 1-second fade-in,
		// which is linear because smoothFade is off.
		Frames(3, 0.5f);
		Assert.False(child.renderer.enabled);
		Assert.Equal(1f, root.GetComponent<TimeController>().time);
		Frames(1, 0.5f);
		Assert.True(child.renderer.enabled);
		Assert.Equal(0.5f, child.renderer.material.color.a);
		Frames(1, 0.5f);
		Assert.Equal(1f, child.renderer.material.color.a);
		// Five more frames reach the fade-out that starts at 3, with alpha halfway down at 0.5.
		// One frame after that the renderer is hidden.
		Frames(5, 0.5f);
		Assert.Equal(0.5f, child.renderer.material.color.a);
		Frames(1, 0.5f);
		Assert.False(child.renderer.enabled);

		var controller = root.GetComponent<TimeController>();
		// Disabling and re-enabling restarts the timeline: the same three frames bring its time
		// back to 1.
		controller.enabled = false;
		controller.enabled = true;
		Frames(3, 0.5f);
		Assert.Equal(1f, controller.time);
	}

	[Fact]
	public void FadeControllerSmoothsAndKeepsItsTimesInOrder()
	{
		var fade = new GameObject("Sprite", typeof(Renderer), typeof(FadeController)).GetComponent<FadeController>();
		fade.fadeInStartTime = 2;
		fade.fadeInDuration = 3;
		fade.fadeOutStartTime = 1;
		// OnValidate raises fadeOutStartTime from 1 to 5, the end of the fade-in (2 + 3), so the
		// times stay in order.
		fade.SendMessage("OnValidate");
		Assert.Equal(5f, fade.fadeOutStartTime);
		// 2.75 is 0.75 into the 3-second fade-in, a quarter of the way, so alpha is SmoothStep(0,
		// 1, 0.25).
		fade.SetTime(2.75f);
		Assert.Equal(Mathf.SmoothStep(0, 1, 0.25f), fade.renderer.material.color.a);
		// Before fadeInStartTime the renderer is switched off.
		fade.SetTime(1f);
		Assert.False(fade.renderer.enabled);
	}

	/// <summary>
	/// Builds an active trigger for a 1-second clip named "voice" at the given time, with an
	/// AudioSource on the same object, and steps once.
	/// </summary>
	static AudioTimeTrigger Trigger(float at)
	{
		Sounds();
		var go = Make("Trigger", typeof(AudioSource), typeof(AudioTimeTrigger));
		var trigger = go.GetComponent<AudioTimeTrigger>();
		trigger.clip = new AudioClip { name = "voice", length = 1 };
		trigger.triggerAtTime = at;
		go.SetActive(true);
		Host.Step();
		return trigger;
	}

	[Fact]
	public void AudioTimeTriggerRegistersAndPlaysItsClipOnce()
	{
		AudioTimeTrigger trigger = Trigger(0.6f);
		trigger.gameObject.AddComponent<TimeController>().delayBeforeStart = 0;
		// Six quarter-second frames pass 0.6. The clip is then registered with AudioController
		// under its name, the AudioSource is gone, and the voice has played once.
		Frames(6, 0.25f);
		Assert.NotNull(AudioController.GetAudioItem("voice"));
		Assert.Null(trigger.GetComponent<AudioSource>());
		Assert.Equal(1, Played("voice"));
	}

	[Fact]
	public void AudioTimeTriggerSkipsJumpsFiresAgainAfterRewindAndPreviewsInTheEditor()
	{
		AudioTimeTrigger trigger = Trigger(1f);
		// Jumping from 0.4 straight to 1.2 passes the trigger time without playing, while the
		// smaller step from 0.8 to 1.1 does play it.
		trigger.SetTime(0.4f);
		trigger.SetTime(1.2f);
		Assert.Equal(0, Played("voice"));
		trigger.SetTime(0.8f);
		trigger.SetTime(1.1f);
		// Going back to 0.9 re-arms the trigger, so reaching exactly 1 plays it a second time.
		trigger.SetTime(0.9f);
		trigger.SetTime(1f);
		Assert.Equal(2, Played("voice"));
		// A trigger at 0 fires when the time is set to 0 itself.
		Trigger(0f).SetTime(0f);
		Assert.Equal(3, Played("voice"));

		// Outside play mode, crossing the trigger time plays the trigger's own clip on its
		// AudioSource.
		Application.isPlaying = false;
		trigger.SetTime(0.8f);
		trigger.SetTime(1f);
		Assert.True(trigger.GetComponent<AudioSource>().isPlaying);
		Assert.Same(trigger.clip, trigger.GetComponent<AudioSource>().clip);
	}

	/// <summary>
	/// A header, then a quoted text holding doubled quotes and a comma and ending in CRLF, then a
	/// row with duration 0 whose length has to come from its audio.
	/// </summary>
	const string csv = "character,duration,audio,text\n1,2,line1,\"Say \"\"hi\"\", friend\"\r\n2,0,line2,Bye\n";

	[Fact]
	public void DialogueSequencePlaysEachVoiceAtItsTime()
	{
		Sounds("line1", "line2");
		var go = Make("Dialogue", typeof(DialogueSequence));
		go.GetComponent<TimeController>().delayBeforeStart = 0;
		// The extra row has no audio; the final check shows that an empty audio name is never
		// looked up.
		go.GetComponent<DialogueSequence>().csvFile = new TextAsset(csv + "1,1,,Silent\n");
		go.SetActive(true);
		// line1 plays within the first 1.5 seconds. line2, placed after line1's 2-second duration,
		// plays only by 3 seconds.
		Frames(3, 0.5f);
		Assert.Equal(1, Played("line1"));
		Assert.Equal(0, Played("line2"));
		Frames(3, 0.5f);
		Assert.Equal(1, Played("line1"));
		Assert.Equal(1, Played("line2"));
		Frames(6, 0.5f);
		Assert.DoesNotContain("Audio item not found", log.ToString());
	}

	[Fact]
	public void ReadFromCSVPlacesEntriesBackToBack()
	{
		Sounds();
		// A bare 44-byte WAV header: PCM, one channel, 8000 Hz, 16 bits, byte rate 16000 and 24000
		// data bytes. That makes 24000 / 16000 = 1.5 seconds.
		string wav = Path.Combine(AppContext.BaseDirectory, "Resources", "vo", "line2.wav");
		Directory.CreateDirectory(Path.GetDirectoryName(wav));
		using (var w = new BinaryWriter(File.Create(wav)))
		{
			w.Write("RIFF".ToCharArray()); w.Write(60); w.Write("WAVEfmt ".ToCharArray()); w.Write(16);
			w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
			w.Write("data".ToCharArray()); w.Write(24000);
		}
		DialogueEntry[] entries;
		// line1 is renamed to a clip that cannot be loaded. The file is deleted in finally, so it
		// does not outlive the test even if parsing throws.
		try { entries = DialogueEntry.ReadFromCSV(csv.Replace("line1", "missing")); }
		finally { File.Delete(wav); }
		Assert.Equal(2, entries.Length);
		Assert.Equal("Say \"hi\", friend", entries[0].text);
		// Entries run back to back: the second starts at 2, the first entry's duration.
		Assert.Equal(new[] { 0f, 2f }, new[] { entries[0].triggerTime, entries[1].triggerTime });
		// Its CSV duration of 0 is replaced by the 1.5-second length read from the WAV header.
		Assert.Equal(1.5f, entries[1].duration);
		Assert.Equal(1.5f, AudioController.GetAudioItem("line2").subItems[0].Clip.length);
		Assert.Contains("Could not load dialogue audio: missing", log.ToString());

		// A wrong header and a header with no rows both give null.
		Assert.Null(DialogueEntry.ReadFromCSV("a,b\n1,2\n"));
		Assert.Null(DialogueEntry.ReadFromCSV("character,duration,audio,text\n"));
		Assert.Contains("Invalid Dialogue File", log.ToString());
	}

	/// <summary>
	/// Every part is a GameObject with a Renderer. The top line gets a z scale of 0.2, the
	/// upper-left corner a 45-degree turn about z, and the bottom-right corner a child named
	/// button.
	/// </summary>
	static DialogueBubble Bubble()
	{
		var go = Make("Bubble", typeof(DialogueBubble));
		var bubble = go.GetComponent<DialogueBubble>();
		Func<string, GameObject> part = n => new GameObject(n, typeof(Renderer));
		bubble.background = part("bg");
		bubble.UL_corner = part("ul");
		bubble.UR_corner = part("ur");
		bubble.BL_corner = part("bl");
		bubble.BR_corner = part("br");
		bubble.topLine = part("top");
		bubble.topLine.transform.localScale = new Vector3(1, 1, 0.2f);
		bubble.bottomLine = part("bottom");
		bubble.leftLine = part("left");
		bubble.rightLine = part("right");
		bubble.arrow = part("arrow");
		bubble.UL_corner.transform.localRotation = Quaternion.Euler(0, 0, 45);
		part("button").transform.parent = bubble.BR_corner.transform;
		return bubble;
	}

	[Fact]
	public void DialogueBubbleSetsQueuesAndSizesItsParts()
	{
		DialogueBubble bubble = Bubble();
		var otherBR = new GameObject("br2", typeof(Renderer));
		bubble.BR_zorder = 2;
		// On Linux the override replaces BR_corner with otherBR, which carries its own button
		// child.
		bubble.platformOverrideBR_corner.platforms = Platform.Linux;
		bubble.platformOverrideBR_corner.platformValue = otherBR;
		new GameObject("button", typeof(Renderer)).transform.parent = otherBR.transform;
		bubble.gameObject.SetActive(true);
		Assert.Same(otherBR, bubble.BR_corner);
		// Render queues count up from 4620 for the background. The button under the corner gets
		// 4629 and starts hidden.
		Assert.Equal(4620, bubble.background.renderer.material.renderQueue);
		Assert.Equal(4621, bubble.topLine.renderer.material.renderQueue);
		Assert.Equal(4624, otherBR.renderer.material.renderQueue);
		Assert.Equal(4629, otherBR.transform.GetChild(0).renderer.material.renderQueue);
		Assert.False(otherBR.transform.GetChild(0).gameObject.activeSelf);
		// Activation moves the background under an object named Aligner.
		Assert.Equal("Aligner", bubble.background.transform.parent.name);

		var holder = new GameObject("Holder");
		bubble.bubbleAlignment = DialogueBubble.BubbleAlignment.TopLeft;
		// Width 2 and height 1 scale the background to (2, 1, 1) and put the top line at half the
		// height, y = 0.5. The bubble is reparented to holder. With TopLeft alignment the Aligner
		// moves to (2, -1, 0).
		bubble.setSize(2, 1, DialogueBubble.arrowSide.leftMiddle, holder.transform);
		Assert.Equal(new Vector3(2, 1, 1), bubble.background.transform.localScale);
		Assert.Equal(new Vector3(0, 0.5f, 0), bubble.topLine.transform.localPosition);
		Assert.Equal(new Vector3(-10, -0.5f, 0), bubble.BL_corner.transform.localPosition);
		Assert.Equal(new Vector3(-11, 0, 0), bubble.arrow.transform.localPosition);
		Assert.Same(holder.transform, bubble.transform.parent);
		Assert.Equal(new Vector3(2, -1, 0), bubble.background.transform.parent.localPosition);

		// Hiding the arrow and then setting rightMiddle twice must give the same layout each time.
		// The top line stays at y = 0.5, and the arrow sits at x = 11, mirrored by an x scale of
		// -1, with its renderer on again.
		bubble.setSize(2, 1, DialogueBubble.arrowSide.invisible, holder.transform);
		bubble.setSize(2, 1, DialogueBubble.arrowSide.rightMiddle, holder.transform);
		bubble.setSize(2, 1, DialogueBubble.arrowSide.rightMiddle, holder.transform);
		Assert.Equal(new Vector3(0, 0.5f, 0), bubble.topLine.transform.localPosition);
		Assert.Equal(new Vector3(11, 0, 0), bubble.arrow.transform.localPosition);
		Assert.Equal(-1f, bubble.arrow.transform.localScale.x);
		Assert.True(bubble.arrow.renderer.enabled);

		bubble.SetButtonVisible(true);
		Assert.True(otherBR.transform.GetChild(0).gameObject.activeSelf);
	}

	[Fact]
	public void DialogueBubblePlacesTheArrowOnEachSide()
	{
		// Expected arrow position, mirroring and rotation for each side; invisible leaves the
		// arrow at the origin with its renderer off. The holder is null and alignment keeps its
		// default, so the Aligner stays at zero.
		var sides = new[] { DialogueBubble.arrowSide.topLeft, DialogueBubble.arrowSide.rightBottom, DialogueBubble.arrowSide.bottomMiddle, DialogueBubble.arrowSide.leftTop, DialogueBubble.arrowSide.invisible };
		var positions = new[] { new Vector3(-9.5f, 1.5f, 0), new Vector3(11, 0, 0), new Vector3(0, -1.5f, 0), new Vector3(-11, 0, 0), Vector3.zero };
		for (int i = 0; i < sides.Length; i++)
		{
			DialogueBubble bubble = Bubble();
			bubble.gameObject.SetActive(true);
			bubble.setSize(2, 1, sides[i], null);
			Transform arrow = bubble.arrow.transform;
			Assert.Equal(positions[i], arrow.localPosition);
			Assert.Equal(i == 1 ? -1f : 1f, arrow.localScale.x);
			Assert.True(arrow.localRotation == (i == 0 ? Quaternion.Euler(0, 270, 90) : i == 2 ? Quaternion.Euler(0, 0, 45) : Quaternion.identity));
			Assert.Equal(i != 4, bubble.arrow.renderer.enabled);
			Assert.Equal(Vector3.zero, bubble.background.transform.parent.localPosition);
		}
	}

	[Fact]
	public void ContinueInputReachesTheDialogueCharacter()
	{
		var speaker = new GameObject("Speaker", typeof(DialogueCharacter));
		var click = new GameObject("Click", typeof(DialogButtonClick));
		click.transform.parent = speaker.transform;
		// Holding the button down leaves the speaker active; only the release closes it.
		Input.SetMouseButton(0, true);
		Host.Step();
		Assert.True(speaker.activeSelf);
		Input.SetMouseButton(0, false);
		Host.Step();
		Assert.False(speaker.activeSelf);

		var other = new GameObject("Other", typeof(DialogueCharacter));
		var button = new GameObject("A", typeof(DialogueAButton));
		button.transform.parent = other.transform;
		button.AddComponent<BoxCollider>();
		// The second speaker is closed by clicking its A button: camera at z = -10, mouse at (512,
		// 384), and a BoxCollider on the button.
		MainCamera(new Vector3(0, 0, -10));
		Input.mousePosition = new Vector3(512, 384, 0);
		Input.SetMouseButton(0, true);
		Host.Step();
		Assert.True(other.activeSelf);
		Input.SetMouseButton(0, false);
		Host.Step();
		Assert.False(other.activeSelf);
	}

	[Fact]
	public void DialogContinueFiresOncePerClick()
	{
		var cont = Add<DialogContinue>();
		// A click with no listener attached neither fires nor disables the component.
		Input.SetMouseButton(0, true);
		Host.Step();
		Input.SetMouseButton(0, false);
		Host.Step();
		Assert.True(cont.enabled);
		int fired = 0;
		cont.onContinueEvent += () => fired++;
		// Of the two clicks only the first fires, and the component is then disabled.
		for (int i = 0; i < 2; i++)
		{
			Input.SetMouseButton(0, true);
			Host.Step();
			Input.SetMouseButton(0, false);
			Host.Step();
		}
		Assert.Equal(1, fired);
		Assert.False(cont.enabled);
	}

	[Fact]
	public void DataComponentsAttachAndHoldTheirValues()
	{
		var go = new GameObject("Data", typeof(DialogueIdentifier), typeof(GenericMemo), typeof(GenericOffset), typeof(CompletionCatcher),
			typeof(CompletionScreenController), typeof(MainMenuBtnOnMouseUp), typeof(completionOnMouseUp), typeof(loadWithCover), typeof(MainGUICamera));
		// MainGUICamera's object ends up with a Camera although none was listed.
		Assert.NotNull(go.GetComponent<Camera>());
		Assert.StartsWith("Use this", go.GetComponent<GenericMemo>().memo);
		var stat = new SteamStat { apiName = "GOLD", statType = StatType.Float, fValue = 2.5f };
		var achievement = new SteamAchievement { apiName = "RICH", progressStat = stat.apiName, threshold = 100 };
		Assert.Equal("GOLD", achievement.progressStat);
		Host.Step();
		// After a step all nine listed behaviours are still attached.
		Assert.Equal(9, go.GetComponents<MonoBehaviour>().Length);
	}
}
