/*
 * Checks read queries of cls_Master against seeded rows. It covers web link children filtered by
 * parent, upcoming events filtered by date, month and title text, the club-year list with its
 * selected flag, and the completed gallery activities of one finance year with their photos.
 * Several assertions pin how image columns become addresses: a file name is prefixed with Db.Url
 * and a folder per group, and a blank or empty name becomes the no-image picture.
 */
using System;
using System.Data;
using System.Linq;
using RalneVik.Library.ValvaVio_BO;
using Xunit;

namespace RalneVik.Library.Tests
{
    public class MasterTests
    {
        /// <summary>
        /// The address expected for an event or media entry with no image name; a single space and
        /// an empty string both map to it.
        /// </summary>
        const string NoImage = Db.Url + "Images/Torsatia_noimage.png";

        [Fact]
        public void WebLinkChildrenBelongToTheirParent()
        {
            int link = Db.Insert("weblink", "title", "J3");
            int other = Db.Insert("weblink", "title", "J3 other");
            int child = Db.Insert("weblinkchild1", "Fk_weblink_ID", link, "title", "J3 child");
            // A child under a different parent; getweblinkchild1 must leave it out.
            Db.Insert("weblinkchild1", "Fk_weblink_ID", other, "title", "J3 not mine");
            Db.Insert("weblinkchild2", "Fk_weblinkchild1_ID", child, "title", "J3 grandchild");

            Assert.Equal(new[] { "J3 child" }, Db.Column(cls_Master.getweblinkchild1(link).Tables[0], "title"));
            Assert.Equal(new[] { "J3 grandchild" }, Db.Column(cls_Master.getweblinkchild2(child).Tables[0], "title"));
        }

        [Fact]
        public void UpcomingEventsLeaveOutThePastAndHonourFilters()
        {
            // Both dates are in the future and 60 days apart, so they always fall in different
            // months, which the month filter below relies on.
            DateTime soon = DateTime.Today.AddDays(40), later = DateTime.Today.AddDays(100);
            int e1 = Db.Insert("event_master", "fk_group_master_id", 41, "event_title", "J4 Gala one", "event_date", soon, "event_img", "e.png");
            Db.Insert("event_master", "fk_group_master_id", 41, "event_title", "J4 Gala two", "event_date", later, "event_img", " ");
            // Dated five days ago, so it must not be among the upcoming events.
            Db.Insert("event_master", "fk_group_master_id", 41, "event_title", "J4 Gala past", "event_date", DateTime.Today.AddDays(-5), "event_img", "");

            // Zero filters plus the title text J4 Gala select only this test's events; the
            // expected order is the nearest date first.
            DataTable all = cls_Master.GetUpcomingEventlist(0, 0, 0, 0, 0, 0, "J4 Gala", 0).Tables[0];
            Assert.Equal(new[] { "J4 Gala one", "J4 Gala two" }, Db.Column(all, "event_title"));
            // A name becomes Documents/Event/Group41/ plus the name, with 41 taken from
            // fk_group_master_id; the second event's blank name gives NoImage.
            Assert.Equal(new[] { Db.Url + "Documents/Event/Group41/e.png", NoImage }, Db.Column(all, "event_img"));

            // Passing soon.Month as the month filter keeps the 40-day event and drops the 100-day
            // one.
            DataTable inMonth = cls_Master.GetUpcomingEventlist(0, 0, 0, 0, 0, soon.Month, "J4 Gala", 0).Tables[0];
            Assert.Equal(new[] { "J4 Gala one" }, Db.Column(inMonth, "event_title"));

            DataTable detail = cls_Master.upcomingActivityDetails(e1, 41).Tables[0];
            Assert.Equal(new[] { Db.Url + "Documents/Event/Group41/e.png" }, Db.Column(detail, "event_img"));
        }

        [Fact]
        public void YearListMarksTheCurrentClubYear()
        {
            // Single throws unless exactly one row has the current club year, so a duplicate year
            // also fails the test.
            DataRow row = cls_Master.getyearlistnew().Tables[0].Select($"FinanceYear = '{Db.ClubYear}'").Single();
            Assert.Equal(1, Convert.ToInt32(row["is_selected"]));
        }

        [Fact]
        public void CompletedActivitiesOfOneYearAndTheirDetail()
        {
            // Mediaphoto is empty, so the detail query has to give NoImage for it.
            int album = Db.Insert("gallery", "group_id", 61, "album_title", "J6 Album", "activity_date", new DateTime(2001, 8, 1), "FinanceYear", "2001-2002", "album_image", "a.png", "Mediaphoto", "");
            Db.Insert("gallery", "group_id", 61, "album_title", "J6 Album next", "activity_date", new DateTime(2002, 8, 1), "FinanceYear", "2002-2003", "album_image", "b.png");
            Db.Insert("gallery_photo", "fk_gallery_id", album, "fk_group_master_id", 61, "image_name", "p.png");

            // The year 2001-2002 keeps this album and drops the 2002-2003 one, although both match
            // the title text.
            DataTable list = cls_Master.GetCompletedactivitylist(0, 0, 0, 0, 0, 0, "J6 Album", "2001-2002", 0).Tables[0];
            Assert.Equal(new[] { $"{Db.Url}Documents/gallery/Group61/Album{album}/a.png" }, Db.Column(list, "album_image"));

            DataSet detail = cls_Master.GetActivityDetail(album, "2001-2002", 61);
            // The path takes Group61 from group_id and Album plus the gallery row id.
            Assert.Equal($"{Db.Url}Documents/gallery//Group61/Album{album}/a.png", detail.Tables[0].Rows[0]["album_image"]);
            Assert.Equal(NoImage, detail.Tables[0].Rows[0]["Mediaphoto"]);
            // The second table lists the album's photos, each addressed in the same album folder.
            Assert.Equal(new[] { $"{Db.Url}Documents/gallery//Group61/Album{album}/p.png" }, Db.Column(detail.Tables[1], "image_name"));
        }
    }
}
