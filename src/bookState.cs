/*
 * States of one notebook row, numbered as obnovikWidgetListItem.setBookState draws them.
 */
namespace ElroTo
{
    enum bookState
    {
        waite = 0,
        running = 1,
        ok = 2,
        faild = 3,
        cancel = 4,
        cancel_finish = 5
    }
}
