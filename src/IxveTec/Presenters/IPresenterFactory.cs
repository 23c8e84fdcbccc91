/*
 * Factory that combines reader start parameters with a content reader view to build a content
 * reader presenter.
 */
using IxveTec.Models.Data;
using IxveTec.Models.Data.Reader;
using IxveTec.Presenters.Reader;
using IxveTec.Providers;
using IxveTec.Views.Reader;

namespace IxveTec.Presenters
{
    public interface IPresenterFactory
    {
        IContentReaderPresenter CreatePresenter(ReaderStartParams startParams, IContentReaderView view);   
    }
}
