/*
 * Keeps a mail client's signatures in line with the list sent by the server and records each one
 * as a Mapping in Mapping.xml, so later runs can find, rename or remove it. EmailClient must be
 * set before any public method is called, since every method reads, writes or deletes through it
 * and tags new mappings with its ID. CreateSignatures is the main path: it matches or creates a
 * mapping for each signature, writes the signatures, deletes stale ones, then saves the mappings
 * and sets the defaults.
 */
using Solsalor.Core;
using Solsalor.Core.Interfaces;
using Solsalor.Core.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using MvvmCross.Platform;

namespace Solsalor.BuisnessLogic
{
    public class SignatureManager : ISignatureManager
    {
        public IEmailClient EmailClient { get; set; }

        public SignatureManager()
        {
            
        }

        private string GetMappingPath()
        {
            if (App.IsMelvalinApp)
            {
                return Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "Melvalin Signatures", "Mapping.xml");
            }
            return Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "solsalor", "Mapping.xml");
        }

        /// <summary>
        /// Returns the client signatures that are not yet the target of a Signature mapping,
        /// matching the mapping's Filename against the signature's title. Each one is wrapped as a
        /// Campaign-type mapping that carries its client Id.
        /// </summary>
        public ObservableCollection<Mapping> GetSignatures()
        {
            var signatures = EmailClient.GetSignatures();
            var allowedSignatures = new ObservableCollection<Mapping>();
            var mappings = this.GetMappings();
            foreach (var signature in signatures)
            {
                if (!mappings.Any(m => m.Filename == signature.Title && m.Type == MappingType.Signature))
                {
                    allowedSignatures.Add(new Mapping { Type = MappingType.Campaign, Filename = signature.Title, Title = signature.Title, SignatureId = signature.Id });
                }
            }

            return allowedSignatures;
        }

        public List<Mapping> GetMappings()
        {
            // A null restore becomes an empty list, so callers can add to the result without a
            // check.
            List<Mapping> mappings = XmlHelper.Restore<List<Mapping>>(this.GetMappingPath());
            if (mappings == null)
            {
                mappings = new List<Mapping>();
            }

            return mappings;
        }

        public void SaveMappings(List<Mapping> mapping)
        {
            XmlHelper.Save(mapping, this.GetMappingPath());
        }

        public bool CreateSignatures(List<Signature> signatures, bool manualSync, bool isDiagnosis)
        {
            List<Mapping> mappings = this.GetMappings();
            List<SignatureMapping> signatureMappings = null;
            List<Signature> existingSignatures = EmailClient.GetSignatures();

            var reload = false;
            foreach (var signature in signatures)
            {
                // A mapping is reused only when the server Id, the client ID and the Signature
                // type all match, so each mail client gets its own mapping for the same server
                // signature.
                Mapping mapping = mappings.FirstOrDefault(m => m.SignatureId == signature.Id && m.EmailClient == EmailClient.ID && m.Type == MappingType.Signature);
                if (mapping == null)
                {
                    mapping = this.GetMappingForSignature(signature, existingSignatures, signatures, mappings);
                    // The new mapping is added at once, so the name-collision check for later
                    // signatures sees its file name.
                    mappings.Add(mapping);
                }

                else if (mapping.Title != signature.Title)
                {
                    // A renamed signature gets a new mapping and file name, and the old client
                    // signature is deleted. Building the new mapping first is harmless, because
                    // the collision check ignores mappings with the same SignatureId.
                    Mapping oldmapping = mapping;
                    mapping = this.GetMappingForSignature(signature, existingSignatures, signatures, mappings);

                    this.DeleteSignature(oldmapping);
                    mappings.Remove(oldmapping);
                    mappings.Add(mapping);
                }

                // The list returned by each call is passed into the next, so the client builds it
                // up across the loop. A true doReload stops the loop and skips the cleanup, save
                // and defaults below, leaving Mapping.xml unchanged.
                var (signsList, doReload) = EmailClient.CreateOrUpdateSignature(mapping, signature, manualSync, isDiagnosis, signatureMappings);
                reload = doReload;
                if (reload)
                {
                    break;
                }
                else
                {
                    signatureMappings = signsList;
                }
            }

            if (!reload)
            {
                // FindAll returns a copy, so removing from mappings inside this loop is allowed. A
                // mapping of this client whose SignatureId the server no longer sends is deleted
                // from the client and dropped.
                foreach (Mapping deletedSignature in mappings.FindAll(d => d.Type == MappingType.Signature && d.EmailClient == EmailClient.ID))
                {
                    if (!signatures.Any(d => d.Id == deletedSignature.SignatureId))
                    {
                        this.DeleteSignature(deletedSignature);
                        mappings.Remove(deletedSignature);
                    }
                }

                this.SaveMappings(mappings);
                // signatureMappings is the list from the last CreateOrUpdateSignature call, or
                // null when no signatures were passed.
                EmailClient.SetDefaultSignatures(signatureMappings, isDiagnosis);
            }

            return true;
        }

        /// <summary>
        /// Picks a file name that no other signature's mapping uses by appending _1, _2 and so on.
        /// For example, with title Sales and both Sales and Sales_1 held by other signatures, the
        /// result is Sales_2. The Id is taken from a client signature with the same title when one
        /// exists, otherwise from the server.
        /// </summary>
        private Mapping GetMappingForSignature(Signature signature, List<Signature> existingSignatures, List<Signature> signatures, List<Mapping> mappings)
        {
            string signatureFilename = signature.Title ?? "";
            int count = 0;
            Signature existingSignature = existingSignatures.FirstOrDefault(d => d.Title == signature.Title);

            while (mappings.Exists(d => d.MappingFilename == signatureFilename && d.SignatureId != signature.Id))
            {
                count++;
                signatureFilename = string.Format("{0}_{1}", signature.Title, count);
            }

            return new Mapping
            {
                SignatureId = signature.Id,
                Type = MappingType.Signature,
                Title = signature.Title,
                Filename = signatureFilename,
                EmailClient = EmailClient.ID,
                Id = existingSignature != null ? existingSignature.Id : signature.Id,
                MappingFilename = signatureFilename
            };
        }

        /// <summary>
        /// The client marker in the mapping decides the key: one marker deletes by MappingFilename,
        /// the other by Id. Mappings with neither marker are skipped.
        /// </summary>
        private void DeleteSignature(Mapping mapping)
        {
            if (mapping != null)
            {
                if(mapping.EmailClient.Contains("MacOutlook"))
                    EmailClient.DeleteSignature(mapping.MappingFilename);
                else if(mapping.EmailClient.Contains("AppleMail"))
                    EmailClient.DeleteSignature(mapping.Id);
            }
        }
        public bool CreateCampaign(Signature signature, Campaign campaign)
        {
            if (signature == null)
            {
                return false;
            }

            Mapping mapping = new Mapping
            {
                SignatureId = signature.Id,
                Type = MappingType.Campaign,
                Title = signature.Title,
                EmailClient = EmailClient.ID,
                Id = campaign.Id,
            };
            // The mapping is stored only when the client reports that the campaign was created; a
            // failure leaves Mapping.xml untouched.
            if (EmailClient.CreateCampaign(mapping, campaign))
            {
                List<Mapping> mappings = this.GetMappings();
                mappings.Add(mapping);
                this.SaveMappings(mappings);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Removes every mapped signature from the client, using the same per-marker key as
        /// DeleteSignature, but leaves Mapping.xml as it is. Errors are logged and true is returned
        /// either way.
        /// </summary>
        public bool DeleteAllSignature()
        {
            try
            {
                List<Mapping> mappings = this.GetMappings();

                if (mappings != null && mappings.Count > 0)
                {
                    foreach (var m in mappings)
                    {
                        if (m.EmailClient.Contains("AppleMail"))
                        {
                            EmailClient.DeleteSignature(m.Id);
                        }
                        if (m.EmailClient.Contains("MacOutlook"))
                        {
                            EmailClient.DeleteSignature(m.MappingFilename);
                        }
                    }   
                }
            }
            catch (Exception ex)
            {
                Mvx.Error("Solsalor.BuisnessLogic DeleteAllSignature " + ex.Message);
            }
            return true;
        }
    }
}
