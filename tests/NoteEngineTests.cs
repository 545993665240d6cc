/*
 * Exercises the note engine without an editor. A Canvas subclass of EditorNoteEditWnd is reset and
 * sized in its constructor, then driven through its mouse handlers to add, move or cancel notes.
 * Notes built on the canvas, plus a hand-built teacher grid, go through DumpNoteToXml and
 * ParseXmlToNote and are dumped again to show the round trip keeps every field.
 * ModifyNoteForRemoveSeg is checked on four notes placed before, inside, across and after a
 * removed range.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Editor;
using NoteEditEngine;
using NoteEditEngine.Notes;
using Xunit;

public class NoteEngineTests
{
    /// <summary>
    /// The canvas with its mouse handlers reachable, showing a 640x360 slide canvas 1:1 at
    /// source time 1234 of a slide [0, 60000).
    /// </summary>
    private class Canvas : EditorNoteEditWnd
    {
        /// <summary>
        /// Counts OnNoteAdd events, so tests can tell a note was reported and not only put in
        /// m_listNote.
        /// </summary>
        public int m_nAdded;

        public Canvas()
        {
            // An editor opened by an earlier test leaves itself in the engine's statics.
            m_IModeChecker = null;
            m_IProject = null;
            CNoteObject.m_pIModeChecker = null;
            fsPlayer = null;
            // The canvas and the slide are both 640x360, so mouse coordinates equal note
            // coordinates.
            SetSizeInfo(0, 0, 640, 360, 640, 360);
            // 1234 ms is the current time in a slide running from 0 to 60000; new notes take their
            // start time from it.
            SetCurPos(1234, 0, 60000);
            m_listNote = new List<CNoteObject>();
            OnNoteAdd += delegate { m_nAdded++; };
        }

        public void Drag(int x1, int y1, int x2, int y2)
        {
            // Down, a move to the midpoint (integer halves), a move to the end and then up: the
            // handlers see a drag path, not a single jump.
            OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x1, y1, 0));
            OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, (x1 + x2) / 2, (y1 + y2) / 2, 0));
            OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x2, y2, 0));
            OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x2, y2, 0));
        }
    }

    private static Rectangle RectOf(CNoteObject note)
    {
        return Rectangle.FromLTRB(note.m_rcRect.left, note.m_rcRect.top, note.m_rcRect.right, note.m_rcRect.bottom);
    }

    [Theory]
    [InlineData(BaseEditWndEditMode.AddRectTool, typeof(CNoteShape), TypeOfNote.Rect)]
    [InlineData(BaseEditWndEditMode.AddArrowTool, typeof(CNoteMultiPos), TypeOfNote.Arrow)]
    [InlineData(BaseEditWndEditMode.AddTextTool, typeof(CNoteShape), TypeOfNote.Text)]
    public void DragWithToolAddsNoteOfItsKindOverTheDraggedRectangle(BaseEditWndEditMode mode, Type noteClass, TypeOfNote type)
    {
        using (Canvas canvas = new Canvas())
        {
            canvas.SetEditMode(mode);
            // The drag runs right to left and bottom to top, yet the note comes out normalised as
            // LTRB (100, 50, 300, 150).
            canvas.Drag(300, 150, 100, 50);

            Assert.Equal(1, canvas.m_nAdded);
            CNoteObject note = Assert.Single(canvas.m_listNote);
            Assert.IsType(noteClass, note);
            Assert.Equal(type, note.m_type);
            Assert.Equal(Rectangle.FromLTRB(100, 50, 300, 150), RectOf(note));
            // The current time 1234 comes back as a start time of 1200.
            Assert.Equal(1200, note.m_nStartTime);
            Assert.Same(note, canvas.GetSelectedNote());

            // The tool is used up: the next drag selects and moves the note instead.
            canvas.UnSelectAll();
            // The drag starts inside the note and moves 10 right and 20 down, so every edge
            // shifts: 100+10, 50+20, 300+10, 150+20.
            canvas.Drag(200, 100, 210, 120);
            Assert.Single(canvas.m_listNote);
            Assert.Equal(Rectangle.FromLTRB(110, 70, 310, 170), RectOf(note));
        }
    }

    [Fact]
    public void ClickWithToolCancelsInsteadOfAddingANote()
    {
        using (Canvas canvas = new Canvas())
        {
            int nCanceled = 0;
            canvas.OnNoteAddCancel += delegate { nCanceled++; };
            canvas.SetEditMode(BaseEditWndEditMode.AddCircleTool);
            // A one-pixel drag counts as a click, which fires OnNoteAddCancel once and adds
            // nothing.
            canvas.Drag(100, 100, 101, 101);

            Assert.Equal(1, nCanceled);
            Assert.Empty(canvas.m_listNote);
        }
    }

    [Fact]
    public void AddImageSavesThePictureAndAddsAnImageNoteFittedIntoTheCanvas()
    {
        string strFolder = Path.Combine(Path.GetTempPath(), "NoteEngineTests_" + Guid.NewGuid().ToString("N"));
        using (Canvas canvas = new Canvas())
        using (Bitmap bmp = new Bitmap(1280, 720))
        {
            canvas.ImgReferencePath = strFolder;
            // The 1280x720 picture at (100, 20) does not fit the 640x360 canvas, so it comes out
            // halved to 640x360 at the origin. Its file is written under ImgReferencePath.
            canvas.AddImage(bmp, new Rectangle(100, 20, 1280, 720), true, false);

            CNoteImage note = Assert.IsType<CNoteImage>(Assert.Single(canvas.m_listNote));
            Assert.Equal(new Rectangle(0, 0, 640, 360), RectOf(note));
            Assert.True(File.Exists(Path.Combine(note.m_strReferencePath, note.m_strFilePath)));
            Assert.Equal(1, canvas.m_nAdded);
        }
    }

    [Fact]
    public void NotesDumpedToXmlParseBackTheSame()
    {
        string strFolder = Path.Combine(Path.GetTempPath(), "NoteEngineTests_" + Guid.NewGuid().ToString("N"));
        List<CNoteObject> listNote;
        using (Canvas canvas = new Canvas())
        using (Bitmap bmp = new Bitmap(40, 30))
        {
            canvas.ImgReferencePath = strFolder;
            // Callout first, then a pen stroke, then a picture, so the parsed list can be checked
            // by index: 0 shape, 1 stroke, 2 image, 3 teacher grid.
            canvas.SetEditMode(BaseEditWndEditMode.AddRoundedRectCalloutTool);
            canvas.Drag(10, 10, 200, 120);
            canvas.SetBold(true);
            canvas.SetTextAlign(StringAlignment.Far);
            // An alpha of 200 checks that the text colour's transparency is saved.
            canvas.SetTextColor(Color.FromArgb(200, 10, 20, 30), false);
            ((CNoteShape)canvas.GetSelectedNote()).m_ntNoteText.m_strText = "two\nlines";
            canvas.SetEditMode(BaseEditWndEditMode.AddPenTool);
            canvas.Drag(300, 200, 400, 250);
            canvas.AddImage(bmp, new Rectangle(5, 6, 40, 30), false, false);
            // The list stays usable after the canvas is disposed; its notes are what get dumped.
            listNote = canvas.m_listNote;
        }
        // The teacher grid is built by hand with a 320x180 rectangle and one chroma key.
        CNoteTeacherGrid grid = new CNoteTeacherGrid();
        grid.m_rcRect.right = 320;
        grid.m_rcRect.bottom = 180;
        grid.m_nChromaKeyColorSpaceType = 1;
        grid.m_arrayChromaKeyInfo = new NoteEditApi.ChromaKeyInfo[1];
        grid.m_arrayChromaKeyInfo[0].m_clrKey = Color.Lime;
        grid.m_arrayChromaKeyInfo[0].m_nTolerance = 40;
        listNote.Add(grid);
        listNote[0].m_strAlias = "Callout7";
        listNote[0].m_bPauseVideo = true;
        listNote[0].m_StartAni = TypeOfNoteAni.FADE_ANI_TYPE;

        XmlDocument doc = new XmlDocument();
        XmlElement root = doc.CreateElement("note");
        doc.AppendChild(root);
        BaseEditWnd.DumpNoteToXml(doc, listNote, root, false, false, -1);
        List<CNoteObject> listParsed = new List<CNoteObject>();
        List<CNoteObject> listOther = new List<CNoteObject>();
        // listOther is passed for all three side lists, so every note sorted into a side list
        // lands in one place.
        BaseEditWnd.ParseXmlToNote(root, doc, listParsed, listOther, listOther, listOther, "", strFolder, "", false);

        Assert.Equal(listNote.Count, listParsed.Count);
        for (int i = 0; i < listNote.Count; i++)
        {
            Assert.Equal(listNote[i].GetType(), listParsed[i].GetType());
            Assert.Equal(RectOf(listNote[i]), RectOf(listParsed[i]));
        }
        CNoteShape shape = (CNoteShape)listParsed[0];
        Assert.Equal("two\nlines", shape.m_ntNoteText.m_strText);
        Assert.True(shape.m_ntNoteText.m_bBold);
        Assert.Equal(StringAlignment.Far, shape.m_ntNoteText.m_Alignment);
        // Colours are compared by ToArgb because Color equality also compares names and
        // known-colour state, not just the value.
        Assert.Equal(Color.FromArgb(200, 10, 20, 30).ToArgb(), shape.m_ntNoteText.m_clrColor.ToArgb());
        Assert.Equal("Callout7", shape.m_strAlias);
        Assert.True(shape.m_bPauseVideo);
        Assert.Equal(TypeOfNoteAni.FADE_ANI_TYPE, shape.m_StartAni);
        Assert.True(File.Exists(Path.Combine(((CNoteImage)listParsed[2]).m_strReferencePath, ((CNoteImage)listParsed[2]).m_strFilePath)));
        CNoteTeacherGrid gridParsed = (CNoteTeacherGrid)listParsed[3];
        Assert.Equal(1, gridParsed.m_nChromaKeyColorSpaceType);
        Assert.Equal(Color.Lime.ToArgb(), gridParsed.m_arrayChromaKeyInfo[0].m_clrKey.ToArgb());
        Assert.Equal(40, gridParsed.m_arrayChromaKeyInfo[0].m_nTolerance);
        // The picture note also went to the stamp list, the stroke to the stroke list.
        Assert.Equal(2, listOther.Count);

        // Everything written (pen points, shape colours, times...) reads back the same.
        XmlElement root2 = doc.CreateElement("note");
        BaseEditWnd.DumpNoteToXml(doc, listParsed, root2, false, false, -1);
        // root2 is never attached to the document. Comparing the InnerXml of the two dumps covers
        // every field written, including ones not asserted above.
        Assert.Equal(root.InnerXml, root2.InnerXml);
    }

    [Fact]
    public void ModifyNoteForRemoveSegDropsCutsAndMovesNotesAroundTheRemovedRange()
    {
        CNoteObject before = Note(1000, 3000), inside = Note(2500, 4000), across = Note(4000, 7000), after = Note(6000, 8000);
        across.m_StartAni = TypeOfNoteAni.FADE_ANI_TYPE;
        List<CNoteObject> list = new List<CNoteObject> { before, inside, across, after };

        // Removing 2000-5000 takes out 3000 ms.
        NoteEditUtility.ModifyNoteForRemoveSeg(list, 2000, 5000);

        // inside (2500-4000) lies wholly in the range and is dropped; the other three keep their
        // order.
        Assert.Equal(new List<CNoteObject> { before, across, after }, list);
        // before ends in the range and is cut at 2000.
        Assert.Equal(new[] { 1000, 2000 }, new[] { before.m_nStartTime, before.m_nEndTime });
        // across starts in the range, so its start moves to 2000 and its end of 7000 shifts by
        // 3000 to 4000. Its fade start animation is also cleared.
        Assert.Equal(new[] { 2000, 4000 }, new[] { across.m_nStartTime, across.m_nEndTime });
        Assert.Equal(TypeOfNoteAni.NO_ANI_TYPE, across.m_StartAni);
        // after lies wholly past the range and moves 3000 earlier, from 6000-8000 to 3000-5000.
        Assert.Equal(new[] { 3000, 5000 }, new[] { after.m_nStartTime, after.m_nEndTime });
    }

    private static CNoteObject Note(int nStart, int nEnd)
    {
        // CNoteImage serves as a concrete note type; only its times matter to the range test.
        CNoteImage note = new CNoteImage();
        note.m_nStartTime = nStart;
        note.m_nEndTime = nEnd;
        return note;
    }
}
