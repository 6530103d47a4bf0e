/*
 * Tests the popping, scoring, collecting and slicing pieces of the mini-game kit. Each test builds
 * its objects inside StandIn.Build or a registered scene so that fields are set before Awake, then
 * advances frames and simulated seconds. Player input is simulated by sending OnMouseDown or
 * OnTriggerEnter messages directly. Score and Balloon fill a ScoreManager with every label and
 * screen it owns, and a PoppableObject with every sound, animation and particle slot. Results are
 * read from scoreText and endScoreTime text, from active flags, and from the SpawnManager pool in
 * loadedOb.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 22, 23, 24: popping (spawns, taps, score modes), collectables, slicing.
public class PopCollectSliceTests : StandInTest
{
	/// <summary>
	/// The Text sits on a bare RectTransform object with no Canvas, and the tests only ever read
	/// its text.
	/// </summary>
	static Text Label(string name) { return new GameObject(name, typeof(RectTransform)).AddComponent<Text>(); }

	/// <summary>
	/// The defaults (3 points to reach, a 1 s limit) are the numbers the WinType theory's rows are
	/// worked out against.
	/// </summary>
	static ScoreManager Score(ScoreManager.WinType type, int toReach = 3, float limit = 1f)
	{
		ScoreManager s = new GameObject("Score").AddComponent<ScoreManager>();
		s.winType = type;
		s.scoreToReach = toReach;
		s.timeLimit = limit;
		// Every text and screen field gets its own object, so that each end state can be told
		// apart by which of them is active or what it reads.
		s.scoreText = Label("ScoreText"); s.timer = Label("Timer"); s.startMsg = Label("Msg"); s.startMsg2 = Label("Msg2");
		s.endScoreTime = Label("EndScore"); s.highscoreText = Label("Best");
		s.endScreen = new GameObject("End"); s.scoreScreen = new GameObject("ScoreScreen");
		s.winGroup = new GameObject("Win"); s.lostGroup = new GameObject("Lost");
		return s;
	}

	/// <summary>
	/// The timing set here fixes the pool size the first test expects: a spawn every 0.5 s, 1 s of
	/// life and 2 units a second, with no child movement.
	/// </summary>
	static PoppableObject Balloon(string name)
	{
		ImageObject io = Kit.Image(name, Vector3.zero);
		PoppableObject p = io.gameObject.AddComponent<PoppableObject>();
		p.timeBetweenSpawn = 0.5f; p.lifeTime = 1f; p.speed = 2f;
		p.moveDirChild = PoppableObject.MoveDirChild.None;
		p.obSize = new Vector2(0.5f, 0.5f);
		p.deathSound = new SoundInformation(); p.clickSound = new SoundInformation(); p.idleSound = new SoundInformation();
		p.deathAnim = new AnimationInformation(); p.idleAnim = new AnimationInformation(); p.clickAnim = new AnimationInformation();
		p.onIdle = new ParticleInformation(true); p.onClick = new ParticleInformation(false); p.onDeath = new ParticleInformation(false);
		return p;
	}

	/// <summary>
	/// FindObjectsOfType returns only active objects, so copies waiting inactive in the pool are
	/// not counted.
	/// </summary>
	static int Flying() { return Object.FindObjectsOfType<PoppableObject>().Length; }

	[Fact]
	public void SpawnsOneAtOnceThenOneEachIntervalTapsScoreAndTheGoalEndsTheRound()
	{
		ScoreManager score = null;
		SpawnManager spawner = null;
		// The scene is registered rather than built at once, so that LoadScene creates the spawner
		// and fills its pool exactly as a real load would.
		StandIn.RegisterScene("Pop1", () =>
		{
			Kit.Stage();
			score = Score(ScoreManager.WinType.ReachDesignatedScore, 2);
			spawner = new GameObject("Spawner").AddComponent<SpawnManager>();
			spawner.popOb.Add(Balloon("Balloon").gameObject);
		});
		StandIn.LoadScene("Pop1");
		Assert.Equal(6, spawner.loadedOb.Count);	// the template and (1 + 1) / 0.5 + 1 copies
		// Right after the load, one balloon is out.
		StandIn.Frame();
		Assert.Equal(1, Flying());
		// The 0.52 s is just past one 0.5 s interval, so exactly one more has been spawned.
		StandIn.RunSeconds(0.52f);
		Assert.Equal(2, Flying());
		PoppableObject first = Object.FindObjectOfType<PoppableObject>();
		// A balloon with the default single life is hidden by one tap and stays in loadedOb to be
		// reused, and the score reads against the goal of 2.
		Kit.Send(first, "OnMouseDown");
		Assert.False(first.gameObject.activeSelf);
		Assert.Contains(first.gameObject, spawner.loadedOb);
		Assert.Equal("1 / 2", score.scoreText.text);
		Kit.Send(Object.FindObjectOfType<PoppableObject>(), "OnMouseDown");
		// After the second tap, one frame lets the goal check run before the win group is read.
		StandIn.Frame();
		Assert.True(score.goalReached);
		Assert.True(score.winGroup.activeSelf);
		// Once the goal is reached, the number of flying balloons may only fall over the next
		// second, never rise.
		int left = Flying();
		StandIn.RunSeconds(1f);
		Assert.True(Flying() <= left);
	}

	[Theory]
	[InlineData(ImplementedAnimations.BounceOut)]
	[InlineData(ImplementedAnimations.FadeOut)]
	public void APoppedObjectGoesBackToThePoolWithItsScaleAndColour(ImplementedAnimations death)
	{
		SpawnManager spawner = null;
		ScoreManager score = null;
		StandIn.Build(() =>
		{
			Kit.Stage();
			score = Score(ScoreManager.WinType.ScoreCounter);
			spawner = new GameObject("Spawner").AddComponent<SpawnManager>();
			PoppableObject bee = Balloon("Bee");
			bee.deathAnim.animation = death;
			bee.deathAnim.animationTime = 0.3f;
			bee.speed = 60f;	// fast enough to leave the view while it dies
			// With minusScore on, an escape counted while the bee dies would take the score below
			// 1, which is what the check at 218 would catch.
			bee.minusScore = true;
			spawner.popOb.Add(bee.gameObject);
		});
		StandIn.Frame();
		PoppableObject p = Object.FindObjectOfType<PoppableObject>();
		Kit.Send(p, "OnMouseDown");
		Assert.False(p.GetComponent<Collider2D>().enabled);	// no second tap while it dies
		// The 0.4 s covers the 0.3 s death animation of either kind.
		StandIn.RunSeconds(0.4f);
		Assert.Equal("1", score.scoreText.text);	// no escape penalty
		// Assert.Single with an expected item requires the popped bee to appear in the pool
		// exactly once, not once per return.
		Assert.Single(spawner.loadedOb, p.gameObject);
		// BounceOut changes the scale and FadeOut the alpha, so both must be back to their
		// defaults before the object is reused.
		Assert.Equal(Vector3.one, p.transform.localScale);
		Assert.Equal(Color.white, p.GetComponent<SpriteRenderer>().color);
	}

	[Fact]
	public void EscapingCostsPointsAndATappedParentReleasesItsChildWhereItDied()
	{
		ScoreManager score = null;
		PoppableObject parent = null, child = null;
		StandIn.Build(() =>
		{
			Kit.Stage();
			score = Score(ScoreManager.WinType.ScoreCounter);
			SpawnManager sm = new GameObject("Spawner").AddComponent<SpawnManager>();
			parent = Balloon("Big");
			// Two lives, 5 points for a pop and 1 point lost per escape. At 20 units a second, one
			// balloon escapes well inside the 0.7 s the test runs.
			parent.life = 2; parent.points = 5; parent.minusScore = true; parent.minusScoreAmount = 1; parent.speed = 20f;
			child = Balloon("Small");
			// The child is linked both ways with its parent and is never added to popOb, so it can
			// only appear through the parent's death.
			child.isChild = true;
			child.childObj = parent.gameObject;
			parent.childObj = child.gameObject;
			sm.popOb.Add(parent.gameObject);
		});
		StandIn.RunSeconds(0.7f);	// the first escapes above the view (11 units at 20 a second)
		Assert.Equal("-1", score.scoreText.text);
		// The first balloon has escaped and is inactive, so this finds the one spawned at 0.5 s.
		PoppableObject p = Object.FindObjectOfType<PoppableObject>();
		Kit.Send(p, "OnMouseDown");
		Assert.True(p.gameObject.activeSelf);	// two lives
		// The position is kept between the two taps, because the child must appear where the
		// parent died.
		Vector3 at = p.transform.position;
		Kit.Send(p, "OnMouseDown");
		Assert.False(p.gameObject.activeSelf);
		// The score goes from -1 (one escape) plus 5 (one pop) to 4.
		Assert.Equal("4", score.scoreText.text);
		Assert.True(child.gameObject.activeSelf);
		Assert.Equal(at, child.transform.position);
	}

	// Each WinType to its end screen (score to reach 3, time limit 1 s).
	[Theory]
	[InlineData(ScoreManager.WinType.ReachDesignatedScore, 3, 0.1f, true, "")]
	[InlineData(ScoreManager.WinType.ReachDesignatedScoreInTime, 3, 0.1f, true, "Time left: 1.0 sec")]
	[InlineData(ScoreManager.WinType.ReachDesignatedScoreInTime, 1, 1.1f, false, "Your score: 1")]
	[InlineData(ScoreManager.WinType.LimitedTimeUnlimitedScore, 5, 1.1f, true, "Your score: 5")]
	[InlineData(ScoreManager.WinType.SurvivalLimitedTime, 0, 1.1f, true, "Your score: 3")]
	[InlineData(ScoreManager.WinType.SurvivalLimitedTime, -3, 0.1f, false, "You didn't survive")]
	[InlineData(ScoreManager.WinType.Survival, -3, 0.1f, true, "Time survived: 0.0 sec")]
	[InlineData(ScoreManager.WinType.ScoreCounter, 5, 2f, null, "")]
	public void EveryWinTypeEndsOnItsScreen(ScoreManager.WinType type, int add, float seconds, bool? won, string text)
	{
		// The score manager is built alone, with no camera or GameScene, because only its timer
		// and score decide the end.
		ScoreManager s = null;
		StandIn.Build(() => s = Score(type));
		StandIn.Frame();
		// The points are added on the first frame and the clock then runs. For example,
		// ReachDesignatedScoreInTime with 1 point after 1.1 s passes the 1 s limit short of 3, so
		// it is lost and shows "Your score: 1". ScoreCounter never ends.
		s.IncrScore(add);
		StandIn.RunSeconds(seconds);
		// A null won means no end screen at all, so the win group and the lost group must both
		// stay inactive.
		Assert.Equal(won != null, s.endScreen.activeSelf);
		Assert.Equal(won == true, s.winGroup.activeSelf);
		Assert.Equal(won == false, s.lostGroup.activeSelf);
		Assert.Equal(text, s.endScoreTime.text);
	}

	[Fact]
	public void BestScoreOfTheLevelIsKept()
	{
		ScoreManager s = null;
		// LoadScene runs the lambda again on each pass, so s always refers to the newest round's
		// manager.
		StandIn.RegisterScene("Timed", () => s = Score(ScoreManager.WinType.LimitedTimeUnlimitedScore));
		// The first round scores 5 and the second only 3, so a best that is kept must survive the
		// lower round.
		foreach (int points in new[] { 5, 3 })
		{
			StandIn.LoadScene("Timed");
			StandIn.Frame();
			s.IncrScore(points);
			StandIn.RunSeconds(1.1f);
		}
		// The best score is stored under the scene's name as its PlayerPrefs key.
		Assert.Equal(5, PlayerPrefs.GetInt("Timed"));
		Assert.Equal("Best score: 5", s.highscoreText.text);
	}

	[Theory]
	[InlineData(0f, 0f)]	// no effects: hidden at once
	[InlineData(0.3f, 0f)]	// an animation: after it
	[InlineData(0f, 0.5f)]	// a sound: sprite clear at once, hidden after the clip
	public void PlayerContactScoresThenHidesAfterTheEffects(float anim, float sound)
	{
		ScoreManager s = null;
		CollectableObject coin = null;
		Collider2D player = null;
		StandIn.Build(() =>
		{
			Kit.Stage();
			s = Score(ScoreManager.WinType.ScoreCounter);
			coin = Kit.Image("Coin", Vector3.zero).gameObject.AddComponent<CollectableObject>();
			coin.scoreGiven = 2;
			// A clip is created only when sound is above zero, and the animation is None when anim
			// is zero, so the first row has no effect to wait for.
			coin.pickSound = new SoundInformation { clip = sound > 0f ? Kit.Clip(sound) : null };
			coin.idleSound = new SoundInformation();
			coin.pickAnim = new AnimationInformation { animation = anim > 0f ? ImplementedAnimations.FadeOut : ImplementedAnimations.None, animationTime = anim };
			coin.idleAnim = new AnimationInformation();
			coin.onIdle = new ParticleInformation(true);
			coin.onPick = new ParticleInformation(false);
			// The player stands one unit left of the coin and carries the "Player" tag. Its
			// collider is passed as the trigger's argument.
			player = Kit.Image("Car", Vector3.left).GetComponent<Collider2D>();
			player.gameObject.tag = "Player";
		});
		StandIn.Frame();
		Kit.Send(coin, "OnTriggerEnter2D", player);
		Assert.Equal("2", s.scoreText.text);
		// For example, with anim 0.3 the test checks at 0.2 s that the coin is still shown but
		// cannot be hit again. It checks again at 0.34 s, when the coin must be hidden.
		float wait = Mathf.Max(anim, sound);
		if (wait > 0f)
		{
			StandIn.RunSeconds(wait - 0.1f);
			Assert.True(coin.gameObject.activeSelf);
			Assert.False(coin.GetComponent<Collider2D>().enabled);
			if (sound > 0f)
			{
				// With a sound only, the sprite turns fully clear at once while the AudioSource
				// plays the clip out.
				Assert.Equal(0f, coin.GetComponent<SpriteRenderer>().color.a);
				Assert.True(coin.GetComponent<AudioSource>().isPlaying);
			}
			// The extra 0.14 s carries the run 0.04 s past the longer of the two effects.
			StandIn.RunSeconds(0.14f);
		}
		Assert.False(coin.gameObject.activeSelf);
	}

	class Melon : MonoBehaviour, ISplitable
	{
		public int cuts;
		public Transform by;
		public void Split(Transform splitTransform) { cuts++; by = splitTransform; }
	}

	[Fact]
	public void SplitterCutsWhatItMeetsOnceThenIsGoneAndWithoutACutIsGoneAfterATenth()
	{
		SplitterSingleCut knife = new GameObject("Knife").AddComponent<SplitterSingleCut>();
		// The idle splitter never touches anything, so only its own timeout can remove it.
		SplitterSingleCut idle = new GameObject("Idle").AddComponent<SplitterSingleCut>();
		Melon melon = new GameObject("Melon").AddComponent<Melon>();
		Collider c = melon.gameObject.AddComponent<BoxCollider>();
		StandIn.Frame();
		// The melon's 3D BoxCollider is handed over as the argument of OnTriggerEnter.
		knife.SendMessage("OnTriggerEnter", c);
		Assert.Equal(1, melon.cuts);
		Assert.Same(knife.transform, melon.by);
		StandIn.Frame();
		// Unity's == reports a destroyed object as null, so this shows the knife is gone one frame
		// after its cut.
		Assert.True(knife == null);
		Assert.False(idle == null);
		// Together with the two frames before it, this carries the idle splitter past its lifetime
		// of a tenth of a second.
		StandIn.RunSeconds(0.06f);
		Assert.True(idle == null);
		Assert.Equal(1, melon.cuts);
	}
}
