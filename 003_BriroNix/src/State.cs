/*
 * Holds the selected module's name as application state.
 */
namespace BriroNix
{
  public class State
  {
    public string SelectedModule { get; set; }
  }
}
