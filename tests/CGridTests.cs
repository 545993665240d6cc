/*
 * Exercises CGrid over a list view holding three 10 s slides. It covers grouped undo and redo of
 * deletes and split inserts, moving rows, and cutting a span out of a slide. It also checks the
 * mapping between source positions and player positions around that cut, turning a cut into new
 * source positions, and merging a removed slide into the previous one. Each test builds its own
 * grid with NewGrid, so no undo history or cut list carries from one test to the next.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using PowerCam;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The editor's slide list, built as frmEditor builds it: a CustomListView bound to a CGrid,
    /// filled from the project's index list. Three 10 s slides A, B, C over 30 s of media.
    /// </summary>
    public class CGridTests
    {
        /// <summary>
        /// A, B and C start at 0, 10000 and 20000. The asserts take each end from the next start,
        /// and C's end from m_nDuration of 30000. Row 0 is current when each test starts.
        /// </summary>
        private static CGrid NewGrid()
        {
            CGrid grid = new CGrid();
            grid.m_ListView = new CustomListView();
            grid.m_ListView.View = View.Details;
            for (int i = 0; i < 6; i++)
                grid.m_ListView.Columns.Add("");
            grid.m_nDuration = 30000;
            grid.Append("A", "0", "2024/1/1 10:00:00", "", "");
            grid.Append("B", "10000", "2024/1/1 10:00:00", "", "");
            grid.Append("C", "20000", "2024/1/1 10:00:00", "", "");
            grid.Update();
            grid.UpdateTotalSegInfo();
            grid.SelectedRow = 0;
            return grid;
        }

        /// <summary>
        /// Concatenates the titles in row order, so "CAB" means C is row 0.
        /// </summary>
        private static string Titles(CGrid grid)
        {
            string s = "";
            for (int i = 0; i < grid.Rows(); i++)
                s += grid.GetTitle(i);
            return s;
        }

        [Fact]
        public void DeleteGroupedBySetGroupUndoesAndRedoesAsOneStep()
        {
            CGrid grid = NewGrid();
            // SetGroup between the two deletes ties them together, so one Undo below restores both
            // B and C.
            grid.Delete(2);
            grid.SetGroup();
            grid.Delete(1);
            Assert.Equal("A", Titles(grid));
            Assert.Equal(10000, grid.GetTotalDuration());

            grid.Undo();
            Assert.Equal("ABC", Titles(grid));
            // B comes back with its start and end, not just its title.
            Assert.Equal("10000", grid.GetPos(1));
            Assert.Equal("20000", grid.GetEnd(1));
            Assert.Equal(3, grid.m_ListView.Items.Count);
            Assert.Equal(30000, grid.GetTotalDuration());
            // The grouped deletes were the only history entry, so nothing is left to undo.
            Assert.False(grid.CanUndo());

            grid.Redo();
            Assert.Equal("A", Titles(grid));
            Assert.True(grid.CanUndo());
            Assert.False(grid.CanRedo());
        }

        [Fact]
        public void SplitInsertWithCheckedInQuizUndoesTogether()
        {
            CGrid grid = NewGrid();
            // Two quiz points on A, at 2000 and 7000, to be split between A and the new A2 at
            // 5000.
            grid.GetQuiz(0).Add(new QuizInfo(2000));
            grid.GetQuiz(0).Add(new QuizInfo(7000));

            // after holds the 7000 quiz, passed with the inserted row; before keeps only the 2000
            // quiz for A.
            List<QuizInfo> after = new List<QuizInfo>();
            after.Add(grid.GetQuiz(0)[1]);
            List<QuizInfo> before = new List<QuizInfo>();
            before.Add(grid.GetQuiz(0)[0]);
            // Inserts A2 at row 1, starting at 5000, with A's current end of 10000 as its end and
            // A's theme ID.
            grid.Insert(1, "A2", "5000", "2024/1/1 11:00:00", "", grid.GetEnd(0), null, after, null, grid.GetThemeID(0), null, true);
            grid.SetGroup();
            // CheckInQuiz records A's quiz list before SetQuiz replaces it; because of SetGroup,
            // the later Undo brings both quizzes back with the insert.
            grid.CheckInQuiz(0, -1);
            grid.SetQuiz(0, before);

            Assert.Equal("AA2BC", Titles(grid));
            Assert.Equal("5000", grid.GetEnd(0));
            Assert.Equal("10000", grid.GetEnd(1));
            Assert.Single(grid.GetQuiz(0));
            // A now ends at 5000, and GetRemoveSegLen gives that slide length, 5000, since nothing
            // is cut.
            Assert.Equal(5000, grid.GetRemoveSegLen(0));

            grid.Undo();
            Assert.Equal("ABC", Titles(grid));
            Assert.Equal("10000", grid.GetEnd(0));
            Assert.Equal(2, grid.GetQuiz(0).Count);
            // The insert, A's end change and the quiz swap undo as one step.
            Assert.False(grid.CanUndo());

            grid.Redo();
            Assert.Equal("AA2BC", Titles(grid));
            Assert.Single(grid.GetQuiz(0));
        }

        [Fact]
        public void MoveReordersTheTimelineAndTheCurrentSlideFollows()
        {
            CGrid grid = NewGrid();
            // C is the current row, so moving it to the top moves m_nCurrIndex to 0 with it.
            grid.SelectedRow = 2;
            grid.Move(2, 0);
            Assert.Equal("CAB", Titles(grid));
            Assert.Equal(0, grid.m_nCurrIndex);
            // C's source 20000 now plays at player time 0, and player time 10000 is A's source 0,
            // in row 1.
            Assert.Equal(0, grid.SrcPosToFsPos(20000, false));
            Assert.Equal(0, grid.FsPosToSrcPos(10000, false));
            Assert.Equal(1, grid.GetIndexByFsPos(10000));

            // Swaps A with B, giving CBA.
            grid.MoveDown(1);
            Assert.Equal("CBA", Titles(grid));

            // One undo per move restores source order, where player and source positions coincide
            // again.
            grid.Undo();
            grid.Undo();
            Assert.Equal("ABC", Titles(grid));
            Assert.Equal(20000, grid.SrcPosToFsPos(20000, false));
        }

        [Fact]
        public void RemoveSegTrimsThePlayerTimelineAndUndoRestoresIt()
        {
            CGrid grid = NewGrid();
            grid.SelectedRow = 1;
            // Cuts source 12000 to 15000 out of B (10000 to 20000), leaving 7000 ms of B and 27000
            // ms in all.
            grid.RemoveSeg(12000, 15000);

            Assert.Equal(7000, grid.GetRemoveSegLen(1));
            Assert.Equal(27000, grid.GetTotalDuration());
            List<bool> keep = new List<bool>();
            List<int> pos = new List<int>();
            // B splits into kept 10000-12000, dropped 12000-15000 and kept 15000-20000; pos holds
            // the four bounds of those three pieces.
            grid.GenerateSegInfo(1, keep, pos);
            Assert.Equal(new[] { true, false, true }, keep);
            Assert.Equal(new[] { 10000, 12000, 15000, 20000 }, pos);
            // Around the cut: the player jumps from source 12000 to 15000 at player time 12000.
            Assert.Equal(15000, grid.FsPosToSrcPos(12000, false));
            // Passing true gives the cut's start, 12000, instead of the source time after the
            // jump.
            Assert.Equal(12000, grid.FsPosToSrcPos(12000, true));
            // Source 16000 is 1000 past the cut end, so it plays at 12000 + 1000 = 13000; source
            // 13000, inside the cut, maps to the cut start, 12000.
            Assert.Equal(13000, grid.SrcPosToFsPos(16000, false));
            Assert.Equal(12000, grid.SrcPosToFsPos(13000, false));
            // A time inside B's cut is moved forward to the cut's end, 15000.
            Assert.Equal(15000, grid.FixTimeToVaild_Next(1, 13000));
            // B plays from 10000 to 16999, 7000 ms, so C starts at player time 17000, which is
            // also C's slider position 0.
            Assert.Equal(1, grid.GetIndexByFsPos(16999));
            Assert.Equal(2, grid.GetIndexByFsPos(17000));
            Assert.Equal(17000, grid.SliderPosToFsPos(2, 0));
            // The buffer is expected to hold four FS_FrameSegment records, matching A, B's two
            // kept pieces and C.
            Assert.Equal(4 * System.Runtime.InteropServices.Marshal.SizeOf(typeof(FS_FrameSegment)), grid.PrepareFrameSegmentInfo().Length);

            grid.Undo();
            // Undo drops the cut, so B is 10000 long again and source 13000 is player time 13000.
            Assert.Equal(0, grid.m_RemoveSegment.Count);
            Assert.Equal(10000, grid.GetRemoveSegLen(1));
            Assert.Equal(13000, grid.SrcPosToFsPos(13000, false));
        }

        [Fact]
        public void SavedTrimBecomesTheNewSourcePositions()
        {
            CGrid grid = NewGrid();
            // After C is moved first and 3000 ms is cut from B, UpdatePos rewrites each start as
            // its player position (C 0, A 10000, B 20000 to 27000), shrinks m_nDuration and
            // empties the cut list.
            grid.Move(2, 0);
            grid.RemoveSeg(12000, 15000);
            grid.UpdatePos();

            Assert.Equal("CAB", Titles(grid));
            Assert.Equal("0", grid.GetPos(0));
            Assert.Equal("10000", grid.GetPos(1));
            Assert.Equal("20000", grid.GetPos(2));
            Assert.Equal("27000", grid.GetEnd(2));
            Assert.Equal(27000, grid.m_nDuration);
            Assert.Equal(0, grid.m_RemoveSegment.Count);
        }

        [Fact]
        public void RemoveMergesIntoThePreviousSlideAndTitleEditUndoes()
        {
            CGrid grid = NewGrid();
            // Removing B extends A over B's span, so A ends at 20000 and the total stays 30000.
            grid.Remove(1, "remove");
            Assert.Equal("AC", Titles(grid));
            Assert.Equal("20000", grid.GetEnd(0));
            Assert.Equal(30000, grid.GetTotalDuration());

            // CheckInTitle records A's title before the list view text is edited directly, so the
            // first Undo restores "A" and the second undoes the Remove.
            grid.CheckInTitle(0);
            grid.m_ListView.Items[0].Text = "Intro";
            grid.Undo();
            Assert.Equal("A", grid.GetTitle(0));
            grid.Undo();
            Assert.Equal("ABC", Titles(grid));
            Assert.Equal("10000", grid.GetEnd(0));
        }
    }
}
