/*
 * Feeds an NSComboBox with signature titles and keeps SelectedSignature matched to the box's
 * selection both ways. Picking an entry in the box sets SelectedSignature and raises
 * PropertyChanged, while setting it in code selects that signature in the box. Signaturen must be
 * assigned before either happens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using AppKit;
using Foundation;
using Solsalor.Core.Models;

namespace Solsalor.Mac.Views
{
    public class ComboboxSource : NSComboBoxDataSource, INotifyPropertyChanged
    {
        private List<Signature> signaturen;
        private Signature selectedSignature;
        private readonly NSComboBox comboBox;

        public List<Signature> Signaturen
        {
            get => signaturen;
            set
            {
                signaturen = value;
                // Reloading makes the box ask ItemCount and ObjectValueForItem again for the new
                // list.
                comboBox?.ReloadData();
            }
        }

        public Signature SelectedSignature
        {
            get => selectedSignature;
            set
            {
                // Assigning the signature already held returns here, so no event is raised and the
                // box selection is left alone.
                if (selectedSignature == value) return;
                selectedSignature = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedSignature)));
                comboBox.SelectItem(signaturen.IndexOf(selectedSignature));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ComboboxSource(NSComboBox comboBox)
        {
            this.comboBox = comboBox;
            this.comboBox.SelectionChanged += (sender, e) =>
            {
                SelectedSignature = comboBox.SelectedIndex < 0 ? null : Signaturen[(int)comboBox.SelectedIndex];
            };
        }

        public override nint ItemCount(NSComboBox comboBox) {
            return Signaturen == null ? 0 : Signaturen.Count;
        }

        public override nint IndexOfItem(NSComboBox comboBox, string value) { 
            // An empty value maps to the first entry. Otherwise entries are matched by the Title
            // the box shows, and FindIndex gives -1 when none matches.
            return string.IsNullOrEmpty(value) ? 0 : Signaturen.FindIndex(d => d.Title == value);     
        }

        public override NSObject ObjectValueForItem(NSComboBox comboBox, nint index) {
            return new NSString(Signaturen[(int)index].Title);
        }
    }
}
