// Stands for the iTween animation library: MoveTo along a path at a speed, over the frames of the engine's loop.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear
    }

    private Vector3[] path;
    private int next;
    private float speed;
    private bool orientToPath;

    /// <summary>
    /// Only path, movetopath, speed and orienttopath are read in this stub, and motion is always
    /// linear at the given speed, unlike iTween, which also honours easetype, delay and callbacks.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        Vector3[] points = (Vector3[])args["path"];
        bool moveToPath = !args.ContainsKey("movetopath") || (bool)args["movetopath"];
        if (moveToPath)
        {
            tween.path = new Vector3[points.Length + 1];
            tween.path[0] = target.transform.position;
            points.CopyTo(tween.path, 1);
        }
        else
        {
            tween.path = points;
            target.transform.position = points[0];
        }
        tween.next = 1;
        tween.speed = (float)args["speed"];
        tween.orientToPath = args.ContainsKey("orienttopath") && (bool)args["orienttopath"];
    }

    private void Update()
    {
        float step = speed * Time.deltaTime;
        while (next < path.Length)
        {
            Vector3 position = transform.position;
            float distance = Vector3.Distance(position, path[next]);
            if (orientToPath && distance > 0f)
            {
                transform.LookAt(path[next]);
            }
            if (step < distance)
            {
                transform.position = Vector3.MoveTowards(position, path[next], step);
                return;
            }
            transform.position = path[next];
            step -= distance;
            next++;
        }
        Destroy(this);
    }
}
