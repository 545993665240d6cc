namespace NoteEditEngine
{
    /// <summary>
    /// What a mouse drag on the note canvas does: select and move notes, or add a note of one kind.
    /// </summary>
    public enum BaseEditWndEditMode
    {
        Normal,
        AddRectTool,
        AddTextTool,
        AddTextVerticalTool,
        AddLineTool,
        AddArrowTool,
        AddCircleTool,
        AddMosaicTool,
        AddRoundedRectTool,
        AddRectCalloutTool,
        AddRoundedRectCalloutTool,
        AddEllipseCalloutTool,
        AddRightArrowTool,
        AddDownArrowTool,
        AddFreeFormTool,
        AddHighLighterTool,
        AddPenTool,
        AddTriangleTool,
        AddDiamondTool,
        AddPentagonTool,
        AddHexagonTool,
        AddBezierTool,
        AddEllipseArcTool,
        AddImageTool,
    }
}
