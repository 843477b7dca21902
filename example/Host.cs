// The host's part each frame, played here because there is no Unity runtime: within the engine's
// frame, after its Start calls and before its Update, it delivers the contacts that a physics engine
// would (boxes of one cell, stretched by the scale); after the frame, the animation events that the
// clips would send.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Host
{
    /// <summary>How long a clip plays before its event is sent.</summary>
    public const float ClipLength = 0.5f;

    private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
    private static readonly Dictionary<(Animator, string), float> playing = new Dictionary<(Animator, string), float>();

    public static void Frame(float seconds)
    {
        Engine.Step(seconds, Contacts);
        AnimationEvents();
    }

    /// <summary>The components of type T on the live active objects, in creation order.</summary>
    public static List<T> Active<T>()
    {
        return Engine.Live().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null).ToList();
    }

    private static bool Arm(string tag) { return tag == "bomb_collider" || tag == "bomb_enemy"; }
    private static bool Moves(string tag) { return Arm(tag) || tag == "enemy" || tag == "bomb" || tag == "Player"; }
    private static bool Pair(string a, string b, string x, string y) { return a == x && b == y || a == y && b == x; }

    /// <summary>Blasts meet stones, tiles, enemies and bombs; enemies meet cells; bombs meet the player.</summary>
    private static bool Reacts(string a, string b)
    {
        if (Arm(a) || Arm(b))
        {
            string other = Arm(a) ? b : a;
            return !Arm(other) && other != "bomb_position" && other != "Player";
        }
        return Pair(a, b, "enemy", "bomb_position") || Pair(a, b, "bomb", "Player");
    }

    private static bool Overlap(Collider2D a, Collider2D b)
    {
        Vector3 pa = a.transform.position, pb = b.transform.position;
        float dx = System.Math.Abs(pa.x + a.offset.x - pb.x - b.offset.x), dy = System.Math.Abs(pa.y + a.offset.y - pb.y - b.offset.y);
        return dx < Half(a.transform.localScale.x) + Half(b.transform.localScale.x) && dy < Half(a.transform.localScale.y) + Half(b.transform.localScale.y);
    }

    private static float Half(float scale) { return Scenes.Cell / 2 * scale - 0.05f; }

    private static void Contacts()
    {
        List<Collider2D> colliders = Active<Collider2D>();
        Dictionary<Collider2D, int> order = colliders.Select((c, i) => (c, i)).ToDictionary(p => p.c, p => p.i);
        HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
        foreach (Collider2D a in colliders.Where(c => Moves(c.tag)))
            foreach (Collider2D b in colliders)
            {
                if (a == b || Moves(b.tag) && order[b] < order[a] || !Reacts(a.tag, b.tag) || !Overlap(a, b)) continue;
                now.Add((a, b));
                if (touching.Contains((a, b))) continue;
                a.gameObject.SendMessage("OnTriggerEnter2D", b);
                b.gameObject.SendMessage("OnTriggerEnter2D", a);
            }
        foreach ((Collider2D a, Collider2D b) in touching.Where(p => !now.Contains(p)))
        {
            if (a != null) a.gameObject.SendMessage("OnTriggerExit2D", b);
            if (b != null) b.gameObject.SendMessage("OnTriggerExit2D", a);
        }
        touching = now;
    }

    /// <summary>"Dead" ends in DisableObject, the boss's "Thinking" in ThinkDead, a dialog's closing
    /// "status" 1 in closeEndAnimation.</summary>
    private static void AnimationEvents()
    {
        foreach (Animator animator in Active<Animator>())
        {
            Play(animator, "Dead", animator.GetBool("Dead"), "DisableObject");
            Play(animator, "Thinking", animator.GetBool("Thinking"), "ThinkDead");
            Play(animator, "status", animator.GetInteger("status") == 1, "closeEndAnimation");
        }
    }

    private static void Play(Animator animator, string clip, bool on, string animationEvent)
    {
        float played = on && playing.TryGetValue((animator, clip), out float t) ? t + Time.deltaTime : 0;
        playing[(animator, clip)] = played;
        if (on && played >= ClipLength && animator != null)
        {
            playing[(animator, clip)] = 0;
            animator.gameObject.SendMessage(animationEvent);
        }
    }
}
