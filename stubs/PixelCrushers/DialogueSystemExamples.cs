// Small placeholder for the PixelCrushers Dialogue System package, written for this project.
// Three power-up scripts name this namespace in a using line and use nothing from it.
namespace PixelCrushers.DialogueSystem.Examples
{
    public static class DialogueSystemExamplesPlaceholder
    {
    }
}
