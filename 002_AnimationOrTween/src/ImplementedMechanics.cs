/// <summary>
/// Game mechanics kinds. None is last, so the zero default is MainMenu.
/// </summary>
public enum ImplementedMechanics
{
    MainMenu,
    EndScene,
    DragAndDop,
    DragAndDraw,
    DragAndErase,
    DragAndDropWithTool,
    TapCorrect,
    Coloring,
    DressUp,
    SceneBranch,
    Popping,
    CarTuning,
    Slice,
    None
}
