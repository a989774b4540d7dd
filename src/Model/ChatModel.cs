/*
 * Holds one chat message: sender, recipient, text and a timestamp string.
 */
namespace FenvaTra.Model
{
    class ChatModel
    {
        public string txtFrom { get; set; }
        public string txtTo { get; set; }
        public string txt { get; set; }
        public string txttime { get; set; }
    }
}
