/*
 * Holds the frame, title label, date label and image of one news card together as one object.
 */
using Xamarin.Forms;

public class CardNews
{
    public Frame frame;
    public Label labelTitle;
    public Label labelDate;
    public Image imageNews;

    /// <summary>
    /// Stores the views as passed, with no null checks.
    /// </summary>
    public CardNews(Frame frame, Label labelTitle, Label labelDate, Image imageNews)
    {
        this.frame = frame;
        this.labelTitle = labelTitle;
        this.labelDate = labelDate;
        this.imageNews = imageNews;
    }
}
