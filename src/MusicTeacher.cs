/*
 * Runs a note-memory game: a coroutine shows a child camera and plays a random run of C, E and G
 * notes, appending each letter to TeacherCombo. Stages 1, 2 and 3 give runs of 3, 4 and 5 notes.
 * Every frame CheckCombos waits for Counter to reach Stage + 2 and then compares PlayerCombo with
 * TeacherCombo. A match advances Stage and starts a new run, a mismatch replays the same run, and
 * a match at Stage 3 ends the game.
 */
using UnityEngine;
using System.Collections;

public class MusicTeacher : CalletorBehaviour
{    
	/// <summary>
	/// Set by Awake, so Get returns null until this object has awoken.
	/// </summary>
	private static MusicTeacher sMusicTeacher = null;
	public static MusicTeacher Get()
	{
		return sMusicTeacher;
	}
	
	//notes
    public ParticleEmitter mNoteC;
    public ParticleEmitter mNoteE;
    public ParticleEmitter mNoteG;
    public GameObject WinText;
    public GameObject LoseText;
    public GameObject WinGameText;
    Camera BugCam;
    AudioListener MainCameraListener;
    /// <summary>
    /// Compared with Stage + 2 every frame and reset to 0 whenever a run starts, the camera turns
    /// off or a check fires.
    /// </summary>
    public float Counter;
    public float TimeBetweenNotes;
    public float Stage;
    /// <summary>
    /// Starts null, and null + "C" is "C", so a three-note run gives a string such as "CEG".
    /// </summary>
    public string TeacherCombo;
    public string PlayerCombo;

    void Awake()
    {
		sMusicTeacher = this;

        BugCam = GetComponentInChildren<Camera>();
        // Hidden at once so the child camera is only shown while a run plays.
        BugCam.gameObject.SetActive(false);
        MainCameraListener = Camera.main.GetComponent<AudioListener>();

    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        CheckCombos();
    }

    public void StartNewGame()
    {
        Stage = 1;
        StartCoroutine("StartNoteSequence");
    }


    /// <summary>
    /// With TimeBetweenNotes 1 at Stage 2, the camera turns on at 2 s, notes sound at 2.5, 3.5, 4.5
    /// and 5.5 s, and the camera turns off at 6.5 s.
    /// </summary>
    IEnumerator StartNoteSequence()
    {
        TeacherCombo = null;
        PlayerCombo = null;
        Counter = 0;

        yield return new WaitForSeconds(2f);
        ActivateBugCam();
        yield return new WaitForSeconds(0.5f);

        PickRandomNote();
        yield return new WaitForSeconds(TimeBetweenNotes);
        PickRandomNote();


        yield return new WaitForSeconds(TimeBetweenNotes);
        PickRandomNote();
        yield return new WaitForSeconds(TimeBetweenNotes);

        if (Stage == 1)
        {
            DeactivateBugCam();
        }
        else if (Stage == 2)
        {
            PickRandomNote();
            yield return new WaitForSeconds(TimeBetweenNotes);
            DeactivateBugCam();
        }
        else if (Stage == 3)
        {
            // Stage 3 adds one extra pause before its fourth note.
            yield return new WaitForSeconds(TimeBetweenNotes);
            PickRandomNote();
            yield return new WaitForSeconds(TimeBetweenNotes);
            PickRandomNote();
            yield return new WaitForSeconds(TimeBetweenNotes);
            DeactivateBugCam();
        }
    }

    /// <summary>
    /// Replays the existing TeacherCombo letter by letter, so it must hold at least Stage + 2
    /// letters or Substring throws.
    /// </summary>
    IEnumerator RepeatNoteSequence()
    {
        PlayerCombo = null;
        Counter = 0;

        yield return new WaitForSeconds(2f);
        ActivateBugCam();
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("Note" + TeacherCombo.Substring(0, 1));
        yield return new WaitForSeconds(TimeBetweenNotes);
        StartCoroutine("Note" + TeacherCombo.Substring(1, 1));
        yield return new WaitForSeconds(TimeBetweenNotes);
        StartCoroutine("Note" + TeacherCombo.Substring(2, 1));
        yield return new WaitForSeconds(TimeBetweenNotes);
        if (Stage == 1)
        {
            DeactivateBugCam();
        }
        else if (Stage == 2)
        {
            StartCoroutine("Note" + TeacherCombo.Substring(3, 1));
            yield return new WaitForSeconds(TimeBetweenNotes);
            DeactivateBugCam();
        }
        else if (Stage == 3)
        {
            yield return new WaitForSeconds(TimeBetweenNotes);
            StartCoroutine("Note" + TeacherCombo.Substring(3, 1));
            yield return new WaitForSeconds(TimeBetweenNotes);
            StartCoroutine("Note" + TeacherCombo.Substring(4, 1));
            yield return new WaitForSeconds(TimeBetweenNotes);
            DeactivateBugCam();
        }
    }

    public void PickRandomNote()
    {
        // Splits Random.value into rough thirds: below 0.33 gives C, between 0.33 and 0.66 gives
        // E, and above 0.66 gives G.
        float rand = Random.value;
        if (rand < 0.33f)
        {
            StartCoroutine("NoteC");
            TeacherCombo = TeacherCombo + "C";
        }
        else if (rand > 0.33f && rand < 0.66f)
        {
            StartCoroutine("NoteE");
            TeacherCombo = TeacherCombo + "E";
        }
        else if (rand > 0.66f)
        {
            StartCoroutine("NoteG");
            TeacherCombo = TeacherCombo + "G";
        }
    }

    IEnumerator NoteC()
    {
        mNoteC.emit = true;
        MasterAudio.PlaySound3DFollowTransform("NoteC", this.transform, 1f, null, 0.5f);
        // Emission stops after 66% of the spacing, so with 1 s spacing the particles run for 0.66
        // s, leaving a gap before the next note.
        yield return new WaitForSeconds(TimeBetweenNotes * 0.66f);
        mNoteC.emit = false;

    }

    IEnumerator NoteE()
    {
        mNoteE.emit = true;
        MasterAudio.PlaySound3DFollowTransform("NoteE", this.transform, 1f, null, 0.5f);
        yield return new WaitForSeconds(TimeBetweenNotes * 0.66f);
        mNoteE.emit = false;
    }

    IEnumerator NoteG()
    {
        mNoteG.emit = true;
        MasterAudio.PlaySound3DFollowTransform("NoteG", this.transform, 1f, null, 0.5f);
        yield return new WaitForSeconds(TimeBetweenNotes * 0.66f);
        mNoteG.emit = false;
    }

    void CheckCombos()
    {
        // At Stage 1 the check fires once Counter is 3.
        if (TeacherCombo == PlayerCombo && Counter == Stage + 2)
        {
            Counter = 0;
            StartCoroutine("DoWinStuff");
            // DoWinStuff has already run up to its first yield, so it saw the old Stage. At Stage
            // 1 it started the next run, which reads Stage 2 after its 2 s wait.
            Stage = Stage + 1;
        }
        else if (TeacherCombo != PlayerCombo && Counter == Stage + 2)
        {
            // Stage is kept, so the lost run is replayed unchanged.
            Counter = 0;
            StartCoroutine("DoLoseStuff");
        }
    }

    IEnumerator DoWinStuff()
    {
        if (Stage != 3)
        {
            WinText.SetActive(true);
            StartCoroutine("StartNoteSequence");
            yield return new WaitForSeconds(3f);
            WinText.SetActive(false);
        }
        else if (Stage == 3)
        {
            MasterAudio.PlaySound3DFollowTransform("UI_Pickup_Fossil", this.transform);
            WinGameText.SetActive(true);
            yield return new WaitForSeconds(5f);
            WinGameText.SetActive(false);
        }
    }

    IEnumerator DoLoseStuff()
    {
        LoseText.SetActive(true);
        StartCoroutine("RepeatNoteSequence");
        yield return new WaitForSeconds(3f);
        LoseText.SetActive(false);
    }



    void ActivateBugCam()
    {
        MainCameraListener.enabled = false;
        BugCam.gameObject.SetActive(true);
    }

    void DeactivateBugCam()
    {
        // Clearing here drops any player input given during playback.
        PlayerCombo = null;
        Counter = 0;
        MainCameraListener.enabled = true;
        BugCam.gameObject.SetActive(false);
    }

}
