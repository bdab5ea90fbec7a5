using PathCreation;
using UnityEngine;

public class TestPathFollow : MonoBehaviour
{
    public PathCreator pathCreator;
    public EndOfPathInstruction endOfPathInstruction;
    public float speed = 5.6f;
    public float delta = 0;
    float distanceTravelled;

    public bool canPlay = true;
    bool isStart = true;
    bool isPlaying = false;
    float playDelta = 0;

    void Start()
    {
        speed = 5.6f;
        delta = 0;
        if (pathCreator != null)
        {
            // Subscribed to the pathUpdated event so that we're notified if the path changes during the game
            pathCreator.pathUpdated += OnPathChanged;
        }
    }

    void Update()
    {
        if (isPlaying)
        {
            if (distanceTravelled < pathCreator.path.length)
            {
                distanceTravelled += speed * Time.deltaTime;
                if (distanceTravelled > pathCreator.path.length)
                {
                    distanceTravelled = pathCreator.path.length;
                }

                transform.position = pathCreator.path.GetPointAtDistance(distanceTravelled, endOfPathInstruction);
                transform.rotation = pathCreator.path.GetRotationAtDistance(distanceTravelled, endOfPathInstruction);
            }
            else
            {
                distanceTravelled = 0;
                transform.position = pathCreator.path.GetPointAtDistance(distanceTravelled, endOfPathInstruction);
                transform.rotation = pathCreator.path.GetRotationAtDistance(distanceTravelled, endOfPathInstruction);
                isPlaying = false;
            }
        }

        if (pathCreator != null && canPlay && !isPlaying)
        {
            if (isStart)
            {
                isStart = false;
                isPlaying = true;
            }
            else
            {
                playDelta += Time.deltaTime;
                if (playDelta > delta)
                {
                    playDelta = 0;
                    isPlaying = true;
                }
            }
        }
    }

    // If the path changes during the game, update the distance travelled so that the follower's position on the new path
    // is as close as possible to its position on the old path
    void OnPathChanged()
    {
        distanceTravelled = pathCreator.path.GetClosestDistanceAlongPath(transform.position);
    }

    private void ClearTrailRenderPoint()
    {
        GetComponent<TrailRenderer>().Clear();
    }
}
