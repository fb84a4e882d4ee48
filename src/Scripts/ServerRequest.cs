public class ServerRequest
{
	public ServerRequest(){}
}
