namespace CielaSpike
{
	/// <summary>
	/// This is a task status object that is read from the background operation 
	/// </summary>
	public enum TaskState{
		/// <summary>
		/// Explicit values fix each state's number, so reordering members keeps stored or compared
		/// ints unchanged.
		/// </summary>
		Init      = 0,
		Running   = 1,
		Done      = 2,
		Cancelled = 3,
		Error     = 4,
	}
}
