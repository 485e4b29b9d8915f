namespace Game
{
	public static class BackgroundStyle
	{
		public const int Default = 0;
	}
}
