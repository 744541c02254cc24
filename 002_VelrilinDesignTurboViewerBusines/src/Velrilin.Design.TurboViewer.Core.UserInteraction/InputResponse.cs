namespace Velrilin.Design.TurboViewer.Core.UserInteraction
{
    /// <summary>
    /// The answer to a text prompt: whether OK was pressed, and the text typed.
    /// </summary>
    public class InputResponse
    {
        public bool Ok { get; set; }

        public string Text { get; set; }
    }
}
