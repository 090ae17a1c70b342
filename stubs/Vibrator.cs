// Stand-in for the phone's vibration motor: prints how long it would vibrate.
public class Vibrator
{
    public void vibrate(long milliseconds)
    {
        System.Console.WriteLine("vibrate: " + milliseconds + " ms");
    }
}
