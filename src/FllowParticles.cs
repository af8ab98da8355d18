/*
 * Flies pooled note objects from a spawn point to target positions along spiral paths, then
 * recycles them. Spawn plays a sound, takes one note per target from the hidden pool or clones the
 * template, and groups the notes in a ShowFllowParticles record added to showFllowParticlesList.
 * Each Update moves every note along its spiral. Once all notes in a group sit exactly on their
 * targets and at least one second has passed since the spawn, the notes are deactivated and
 * returned to the pool. inter is set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class FllowParticles : MonoBehaviour
{
    private static FllowParticles _inter;
    public static FllowParticles inter
    {
        get { return _inter; }
    }
    public Transform particleNote;
    public AudioClip spawnClip;
    private List<Transform> hideParticleNotes = new List<Transform>();
    public List<ShowFllowParticles> showFllowParticlesList = new List<ShowFllowParticles>();

    private void Awake()
    {
        _inter = this;
    }
    // Use this for initialization
    void Start()
    {
        // The template is the first pooled note, so the first Spawn reuses it instead of cloning.
        hideParticleNotes.Add(particleNote);
        particleNote.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update ()
    {
		//特效移动 并消失
        if (showFllowParticlesList.Count > 0)
        {
            for (int i = 0; i < showFllowParticlesList.Count; i++)
            {
                ShowFllowParticles showFllowParticles = showFllowParticlesList[i];
                for (int j = 0; j < showFllowParticles.moveNotes.Count; j++)
                {
                    MoveNote moveNote = showFllowParticles.moveNotes[j];
                    Vector3 currentVector = moveNote.note.transform.position;
                    Vector3 targetVector = moveNote.targetPosition;
                    // Exact equality is the stop test, so a note counts as stopped only when the
                    // curve lands it on the target position itself.
                    if (currentVector == targetVector)
                    {
                        moveNote.isStop = true;
                        continue;
                    }
                    else
                    {
                        // value is zero only on a note's first moving frame. Clearing the
                        // TrailRenderer then drops any trail left from the note's previous use or
                        // its jump to the spawn point.
                        if (moveNote.value <= 0)
                        {
                            moveNote.note.GetComponent<TrailRenderer>().Clear();
                        }
                        // value grows by 2 per second and is capped at 1, so the trip takes about
                        // half a second. At 60 frames per second, each frame adds about 0.033.
                        moveNote.value += Time.deltaTime * 2;
                        moveNote.value = moveNote.value > 1 ? 1 : moveNote.value;
                        //螺旋形
                        Vector2 point = Cyvotor_Curve.GetSpiral2DPointAtTime(moveNote.pointPosition, moveNote.targetPosition, moveNote.spiralCount * moveNote.dir, moveNote.value);
                        moveNote.note.transform.position = new Vector3(point.x, point.y, moveNote.targetPosition.z);
                    }
                }

                //出現後1秒才會有機會刪除
                if(showFllowParticles.isOver && Time.time - showFllowParticles.noteTime >= 1f)
                { RemoveShowFllowParticle(showFllowParticles); }
            }
        }
	}

    /// <summary>
    /// 離開位置(沒有提供聲音則表示使用預設聲音)
    /// </summary>
    public ShowFllowParticles Spawn(Vector3 spawnPosition, List<Vector3> targetVectors)
    {
        // Uses a spiral count of 1.2 and null audio, which Spawn replaces with spawnClip.
        return Spawn(spawnPosition, targetVectors, 1.2f, null);
    }
    /// <summary>
    /// 離開位置且指定聲音
    /// </summary>
    public ShowFllowParticles Spawn(Vector3 spawnPosition, List<Vector3> targetVectors, AudioClip audioEffect)
    {
        return Spawn(spawnPosition, targetVectors, 1.2f, audioEffect);
    }
    /// <summary>
    /// 產出特效 並返回訊息
    /// </summary>
    public ShowFllowParticles Spawn(Vector3 spawnPosition, List<Vector3> targetVectors, float spiralCount, AudioClip audioEffect)
    {
        List<MoveNote> moveNotes = new List<MoveNote>();
        if (audioEffect == null) audioEffect = spawnClip;
        // The sound plays once per Spawn call, whatever the target count. An empty target list
        // still plays it and adds a group with no notes.
        Cyvotor_AudioManager.inter.Play(audioEffect, false, false);
        for (int i = 0; i < targetVectors.Count; i++)
        {
            MoveNote moveNote = new MoveNote();
            Transform showObject = null;
            if (hideParticleNotes.Count > 0)
            {
                showObject = hideParticleNotes[0];
                showObject.gameObject.SetActive(true);
                hideParticleNotes.Remove(showObject);
            }
            if(showObject == null)
            {
                showObject = Instantiate(particleNote.gameObject, this.transform).transform;
            }
            showObject.transform.position = spawnPosition;
            showObject.name = "ParticleNote:" + i;
            moveNote.note = showObject;
            moveNote.targetPosition = targetVectors[i];
            moveNote.pointPosition = spawnPosition;
            int[] values = new int[] { -1, 1 };
            // Random.Range with int bounds excludes the upper bound, so the index is 0 or 1 and
            // dir is -1 or 1 with equal chance.
            moveNote.dir = values[Random.Range(0, values.Length)];
            moveNote.spiralCount = spiralCount;
            moveNotes.Add(moveNote);
        }
        ShowFllowParticles showFllowParticles = new ShowFllowParticles();
        showFllowParticles.moveNotes.AddRange(moveNotes);
        showFllowParticles.noteTime = Time.time;
        showFllowParticles.waitTime = 1;
        showFllowParticles.isShow = true;
        showFllowParticlesList.Add(showFllowParticles);
        return showFllowParticles;
    }

    /// <summary>
    /// Clears every particle system under the note so that a pooled note carries no old particles,
    /// then adds it to the pool without deactivating it.
    /// </summary>
    private void HideParticle(Transform hideTran)
    {
        ParticleSystem[] particles = hideTran.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].Clear();
        }
        hideParticleNotes.Add(hideTran);
    }

    /// <summary>
    /// 移除已经显示的特效
    /// </summary>
    /// <param name="fllowParticles"></param>
    private void RemoveShowFllowParticle(ShowFllowParticles fllowParticles)
    {
        // Each note is deactivated before it goes back to the pool, so the SetActive(true) in
        // Spawn starts it again.
        for (int i = 0; i < fllowParticles.moveNotes.Count; i++)
        {
            Transform hideTran = fllowParticles.moveNotes[i].note.transform;
            hideTran.gameObject.SetActive(false);
            hideParticleNotes.Add(hideTran);
        }
        if (showFllowParticlesList.Contains(fllowParticles))
        {
            showFllowParticlesList.Remove(fllowParticles);
        }
    }

    /// <summary>
    /// 特效的資訊 用來等待移動 再隱藏此資訊
    /// </summary>
    [System.Serializable]
    public class ShowFllowParticles
    {
        public bool isShow;
        public float waitTime;
        public float noteTime;
        public List<MoveNote> moveNotes = new List<MoveNote>();
        public bool isOver
        {
            get
            {
                bool isOver = true;
                // A group with no notes reports false, so Update never removes it.
                if (moveNotes.Count <= 0) return false;
                for (int i = 0; i < moveNotes.Count; i++)
                {
                    if (!moveNotes[i].isStop)
                    {
                        isOver = false;
                        break;
                    }
                }
                return isOver;
            }
        }
    }
    /// <summary>
    /// 移動的對象
    /// </summary>
    [System.Serializable]
    public class MoveNote
    {
        public Transform note;
        public Vector3 targetPosition;
        /// <summary>
        /// The spiral's starting point, set to the spawn position.
        /// </summary>
        public Vector3 pointPosition;
        /// <summary>
        /// Progress along the spiral, from 0 to 1.
        /// </summary>
        public float value = 0;
        public bool isStop = false;
        public float spiralCount = 0f;
        public int dir = 1;
    }
}
