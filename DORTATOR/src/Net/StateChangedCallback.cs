/*
 * Callbacks for status text and received messages with client index.
 */
namespace DORTATOR.Net
{
    public delegate void StateChangedCallback(string text);

    public delegate void DataReceivedCallback(string text, int curSocketIndex);

   
    
}
