// Stand-in for MvvmCross 5 (not served by the registry): view models, commands, application and
// app start, navigation and the view dispatcher, with only the members this repository calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.IoC;

namespace MvvmCross.Core.ViewModels
{
    public interface IMvxViewModel
    {
        void ViewAppearing();
        void ViewAppeared();
        void Prepare();
        void Start();
    }

    public interface IMvxViewModel<TParameter> : IMvxViewModel
    {
        void Prepare(TParameter parameter);
    }

    public abstract class MvxNotifyPropertyChanged : MvxMainThreadDispatchingObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
            => RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);

        /// <summary>
        /// The handlers run at once on the calling thread in this stub, whereas MvvmCross by
        /// default marshals the PropertyChanged event to the main thread first.
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        public virtual void Prepare() { }
        public virtual void Start() { }
        public virtual void ViewAppearing() { }
        public virtual void ViewAppeared() { }

        protected bool ShowViewModel<TViewModel>() where TViewModel : IMvxViewModel
            => Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(new MvxViewModelRequest(typeof(TViewModel)));

        protected bool Close(IMvxViewModel viewModel)
            => Mvx.Resolve<IMvxViewDispatcher>().ChangePresentation(new MvxClosePresentationHint(viewModel));
    }

    public abstract class MvxViewModel<TParameter> : MvxViewModel, IMvxViewModel<TParameter>
    {
        public abstract void Prepare(TParameter parameter);
    }

    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType)
        {
            ViewModelType = viewModelType;
        }

        public Type ViewModelType { get; set; }

        /// <summary>The view model where the navigation service made it before the view is shown.</summary>
        public IMvxViewModel ViewModelInstance { get; set; }
    }

    public abstract class MvxPresentationHint { }

    public class MvxClosePresentationHint : MvxPresentationHint
    {
        public MvxClosePresentationHint(IMvxViewModel viewModelToClose)
        {
            ViewModelToClose = viewModelToClose;
        }

        public IMvxViewModel ViewModelToClose { get; }
    }

    /// <summary>Makes a view model through the container and runs its lifecycle: Start, Prepare, then Prepare with the parameter.</summary>
    public static class MvxViewModelLoader
    {
        public static IMvxViewModel Load(Type viewModelType, Action<IMvxViewModel> prepare = null)
        {
            var viewModel = (IMvxViewModel)Mvx.IocConstruct(viewModelType);
            viewModel.Start();
            viewModel.Prepare();
            prepare?.Invoke(viewModel);
            return viewModel;
        }
    }

    public interface IMvxCommand : ICommand
    {
        void Execute();
        bool CanExecute();
    }

    public interface IMvxCommand<T> : IMvxCommand
    {
        void Execute(T parameter);
        bool CanExecute(T parameter);
    }

    public class MvxCommand : IMvxCommand
    {
        readonly Action execute;
        readonly Func<bool> canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Handlers added here are dropped and never called in this stub, whereas MvvmCross's
        /// MvxCommand keeps them and raises CanExecuteChanged when RaiseCanExecuteChanged is
        /// called.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute() => canExecute == null || canExecute();
        public bool CanExecute(object parameter) => CanExecute();

        public void Execute()
        {
            if (CanExecute())
                execute();
        }

        public void Execute(object parameter) => Execute();
    }

    public class MvxCommand<T> : IMvxCommand<T>
    {
        readonly Action<T> execute;
        readonly Func<T, bool> canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// As in the plain command, subscribers are dropped in this stub, so a bound control never
        /// hears that CanExecute may have changed.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(T parameter) => canExecute == null || canExecute(parameter);
        public bool CanExecute() => CanExecute(default(T));
        public bool CanExecute(object parameter) => CanExecute(parameter is T t ? t : default(T));

        public void Execute(T parameter)
        {
            if (CanExecute(parameter))
                execute(parameter);
        }

        public void Execute() => Execute(default(T));
        public void Execute(object parameter) => Execute(parameter is T t ? t : default(T));
    }

    public class MvxObservableCollection<T> : ObservableCollection<T>
    {
    }

    public interface IMvxApplication
    {
        void Initialize();
    }

    public interface IMvxAppStart
    {
        void Start(object hint = null);
    }

    public class MvxNavigationServiceAppStart<TViewModel> : IMvxAppStart where TViewModel : IMvxViewModel
    {
        readonly IMvxNavigationService navigationService;

        public MvxNavigationServiceAppStart(IMvxNavigationService navigationService)
        {
            this.navigationService = navigationService;
        }

        public void Start(object hint = null) => navigationService.Navigate<TViewModel>();
    }

    public abstract class MvxApplication : IMvxApplication
    {
        public virtual void Initialize() { }

        protected IEnumerable<Type> CreatableTypes() => GetType().GetTypeInfo().Assembly.CreatableTypes();

        protected void RegisterNavigationServiceAppStart<TViewModel>() where TViewModel : IMvxViewModel
            => Mvx.LazyConstructAndRegisterSingleton<IMvxAppStart, MvxNavigationServiceAppStart<TViewModel>>();
    }
}

namespace MvvmCross.Core.Views
{
    using MvvmCross.Core.ViewModels;

    /// <summary>What the platform's presenter does: show a request's view, close a view model's view.</summary>
    public interface IMvxViewPresenter
    {
        void Show(MvxViewModelRequest request);
        void ChangePresentation(MvxPresentationHint hint);
    }

    public interface IMvxViewDispatcher : IMvxMainThreadDispatcher
    {
        bool ShowViewModel(MvxViewModelRequest request);
        bool ChangePresentation(MvxPresentationHint hint);
    }

    /// <summary>Hands the request to the presenter on the main thread (the view loads its view model when it is first used).</summary>
    public class MvxViewDispatcher : IMvxViewDispatcher
    {
        readonly IMvxViewPresenter presenter;
        readonly IMvxMainThreadDispatcher mainThread;

        public MvxViewDispatcher(IMvxViewPresenter presenter, IMvxMainThreadDispatcher mainThread = null)
        {
            this.presenter = presenter;
            this.mainThread = mainThread;
        }

        public bool RequestMainThreadAction(Action action, bool maskExceptions = true)
        {
            if (mainThread != null)
                return mainThread.RequestMainThreadAction(action, maskExceptions);
            action();
            return true;
        }

        public bool ShowViewModel(MvxViewModelRequest request) => RequestMainThreadAction(() => presenter.Show(request));

        public bool ChangePresentation(MvxPresentationHint hint) => RequestMainThreadAction(() => presenter.ChangePresentation(hint));
    }
}

namespace MvvmCross.Core.Navigation
{
    using MvvmCross.Core.ViewModels;

    public interface IMvxNavigationService
    {
        Task Navigate<TViewModel>() where TViewModel : IMvxViewModel;
        Task Navigate<TViewModel, TParameter>(TParameter param) where TViewModel : IMvxViewModel<TParameter>;
    }

    public class MvxNavigationService : IMvxNavigationService
    {
        public Task Navigate<TViewModel>() where TViewModel : IMvxViewModel
        {
            Show(new MvxViewModelRequest(typeof(TViewModel)) { ViewModelInstance = MvxViewModelLoader.Load(typeof(TViewModel)) });
            return Task.CompletedTask;
        }

        public Task Navigate<TViewModel, TParameter>(TParameter param) where TViewModel : IMvxViewModel<TParameter>
        {
            var viewModel = MvxViewModelLoader.Load(typeof(TViewModel), vm => ((IMvxViewModel<TParameter>)vm).Prepare(param));
            Show(new MvxViewModelRequest(typeof(TViewModel)) { ViewModelInstance = viewModel });
            return Task.CompletedTask;
        }

        static void Show(MvxViewModelRequest request) => Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(request);
    }
}
