namespace ServiceContracts
{
	/// <summary>
	/// The native engine's utility service, as the interactive analysis pane holds it.
	/// </summary>
	internal interface IUtilService
	{
	}
}
