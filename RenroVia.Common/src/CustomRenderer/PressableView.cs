namespace RenroVia.Common.CustomRenderer
{
    /// <summary>A view that tells when it is pressed and released; its renderer raises both.</summary>
    public class PressableView : View
    {
        public event EventHandler? Pressed;
        public event EventHandler? Released;

        public void RaisePressed() => Pressed?.Invoke(this, EventArgs.Empty);
        public void RaiseReleased() => Released?.Invoke(this, EventArgs.Empty);
    }
}
