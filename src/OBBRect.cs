/*
 * An oriented bounding rectangle that the fork car and floor detectors keep; nothing reads it.
 */
public class OBBRect
{
}
