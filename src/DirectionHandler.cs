/*
 * The type a machine's explanation dialog is handed around as; MachineDirection is the one that
 * implements it.
 */
public interface DirectionHandler
{
}
