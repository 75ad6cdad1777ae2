/*
 * Backs one campaign row where the user assigns a signature. It looks up the stored campaign
 * mapping for the current email client, preselects the mapped signature, and shows Empty,
 * Checkmark or Warning as the status. AddCampaign passes the selection to the signature manager,
 * and SetStatus then reloads the mapping so the status reflects the new state.
 */
using System.Collections.Generic;
using System.Linq;
using Solsalor.Core.Enums;
using Solsalor.Core.Interfaces;
using Solsalor.Core.Models;
using MvvmCross.Core.ViewModels;

namespace Solsalor.Core.ViewModels
{
    public class CampaignViewModel : BaseViewModel
    {
        private readonly ISignatureManager signatureManager;

        /// <summary>
        /// Returns the same value as BaseViewModel.Strings.
        /// </summary>
        public I18NPortable.II18N Strings
        {
            get
            {
                return I18NPortable.I18N.Current;
            }
        }

        private Signature selectedSignature;
        private List<Signature> signatures;
        private ImageStatusEnum status;
        private MvxCommand _addCampaign;
        private Campaign _campaign;
        private Mapping _mapping;

        public CampaignViewModel(ISignatureManager signatureManager, Campaign campaign, List<Signature> signatures)
        {
            this.signatureManager = signatureManager;
            Campaign = campaign;
            Signatures = signatures;
            // Campaign must be set before LoadMapping, which filters on Campaign.Id.
            LoadMapping();

            // If no signature matches the mapping, SelectedSignature stays null, its setter does
            // not run, and Status keeps its default value.
            if (Mapping != null)
            {
                SelectedSignature = Signatures.FirstOrDefault(d => d.Id == Mapping.SignatureId);
            }
        }

        public Signature SelectedSignature
        {
            get { return selectedSignature; }
            set
            {
                if (Equals(selectedSignature, value))
                {
                    return;
                }
                selectedSignature = value;
                RaisePropertyChanged(() => AddCampaign);
                RaisePropertyChanged(() => SelectedSignature);
                SetStatus();
            }
        }

        public List<Signature> Signatures
        {
            get { return signatures; }
            set
            {
                if (Equals(signatures, value))
                {
                    return;
                }
                signatures = value;
                RaisePropertyChanged(() => Signatures);
            }
        }

        public ImageStatusEnum Status
        {
            get { return status; }
            set
            {
                if (status == value)
                {
                    return;
                }
                status = value;
                RaisePropertyChanged(() => Status);
            }
        }

        public IMvxCommand AddCampaign
        {
            get
            {
                // Created once on first access; SelectedSignature may still be null when it runs,
                // and CreateCampaign receives it as is.
                return _addCampaign ?? (_addCampaign = new MvxCommand(() =>
                    {
                        signatureManager.CreateCampaign(SelectedSignature, Campaign);
                        SetStatus();
                    }));
            }
        }

        public Campaign Campaign
        {
            get { return _campaign; }
            set
            {
                if (Equals(_campaign, value))
                {
                    return;
                }
                _campaign = value;
                RaisePropertyChanged(() => AddCampaign);
                RaisePropertyChanged(() => Campaign);
            }
        }

        public Mapping Mapping
        {
            get { return _mapping; }
            set
            {
                if (Equals(_mapping, value))
                {
                    return;
                }
                _mapping = value;
                RaisePropertyChanged(() => AddCampaign);
                RaisePropertyChanged(() => Mapping);
            }
        }

        private void LoadMapping()
        {
            // Takes the first mapping whose Id equals the campaign's Id, whose type is Campaign
            // and whose EmailClient equals the current client's ID, and gives null when none
            // matches.
            Mapping = signatureManager.GetMappings().FirstOrDefault(d => d.Id == Campaign.Id && d.Type == MappingType.Campaign && d.EmailClient == signatureManager.EmailClient.ID);
        }

        /// <summary>
        /// Reloads the mapping each time so the result follows changes made by CreateCampaign.
        /// </summary>
        public void SetStatus()
        {
            LoadMapping();
            if (Mapping == null)
            {
                Status = ImageStatusEnum.Empty;
                return;
            }

            if (SelectedSignature != null)
            {
                if (Mapping.SignatureId == SelectedSignature.Id)
                {
                    Status = ImageStatusEnum.Checkmark;
                    return;
                }
            }

            // Reached when a mapping exists but either nothing is selected or the mapping points
            // at another signature; a mapping to signature 7 with 9 selected gives Warning.
            Status = ImageStatusEnum.Warning;
        }
    }
}
