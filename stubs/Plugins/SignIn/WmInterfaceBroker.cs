// Stand-in for the Cyronex SDK's web-view message broker: only its callback delegate type is used.
public class WmInterfaceBroker
{
    public delegate void WmInterfaceBrokerDelegate(string message);
}
