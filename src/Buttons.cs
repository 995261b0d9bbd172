public enum Buttons
{
}
