/*
 * Use case that writes one briefcase entry. Params are mapped to a BriefcaseTable row and handed
 * to the briefcase repository together with the Enabled flag. The result is a single null value
 * that signals the write finished, and repository failures reach the subscriber through OnError.
 */
using IxveTec.Mappers.Database;
using IxveTec.Repositories;
using System;
using System.Reactive.Linq;

namespace IxveTec.Interactors.Briefcase
{
    public class SetToBriefcaseUseCase : BaseUseCase<object, SetToBriefcaseUseCase.Params>
    {
        #region Fields
        private IBriefcaseRepository BriefcaseRepo;
        #endregion

        #region Constructors
        public SetToBriefcaseUseCase(IBriefcaseRepository briefcaseRepository)
        {
            BriefcaseRepo = briefcaseRepository;
        }
        #endregion

        #region Methods
        protected override IObservable<object> BuildObservable(SetToBriefcaseUseCase.Params param)
        {
            // The async lambda runs the repository call again for every subscription, so
            // subscribing twice writes twice.
            return Observable.Create<object>(
                async observer => 
                {
                    try
                    {
                        await BriefcaseRepo.SetItemAsync(BriefcaseTableModelMapper.Map(param), param.Enabled);
                        observer.OnNext(null);
                    }
                    catch (Exception ex) 
                    {
                        observer.OnError(ex);
                    }
                    finally 
                    {
                        observer.OnCompleted();
                    }
                }
            );
        }
        #endregion

        /// <summary>
        /// Input for one execution. BriefcaseTableModelMapper copies every field except Enabled
        /// into the row.
        /// </summary>
        public class Params
        {
            public string CourseId { get; set; }

            public string BookId { get; set; }

            public string Title { get; set; }

            public string Author { get; set; }

            public string Description { get; set; }

            public string OwnerProfileId { get; set; }

            /// <summary>
            /// Not part of the mapped row; it is passed to SetItemAsync as a separate argument.
            /// </summary>
            public bool Enabled { get; set; }
        }
    }
}
