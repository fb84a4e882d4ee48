public enum DialogTrigger
{
	DURING
}
