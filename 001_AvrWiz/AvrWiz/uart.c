<? help("uart"); ?>
// USART <?$uart:usart:num?>: <?$uart:usart:baud?> baud wanted, <?$uart:usart:realbaud?> baud real, error <?$uart:usart:err?> %
// <?$uart:usart:databits?> data bits, parity <?$uart:usart:parity?>, <?$uart:usart:stopbits?> stop bits
#include <avr/io.h>
#include <avr/interrupt.h>
#include "uart.h"

<? if (B("uart:usart:rxbuffer")) { ?>
#define UART_RXBUFLEN <?$uart:usart:rxbuflen?>
static volatile unsigned char uart_rxbuf[UART_RXBUFLEN];
static volatile unsigned char uart_rxhead, uart_rxtail;

ISR(<?$uart:usart:irq_rx?>_vect)
{
	unsigned char c = <?$uart:usart:cpu_udr?>;
	unsigned char next = (uart_rxhead + 1) % UART_RXBUFLEN;
	if (next != uart_rxtail)
	{
		uart_rxbuf[uart_rxhead] = c;
		uart_rxhead = next;
	}
}

<? } ?>
void uart_init(void)
{
	<?$uart:usart:cpu_ubrrh?> = <?$uart:usart:v_ubrrh?>;
	<?$uart:usart:cpu_ubrrl?> = <?$uart:usart:v_ubrrl?>;
	<?$uart:usart:cpu_ucsra?> = <?$uart:usart:v_ucsra?>;
	<?$uart:usart:cpu_ucsrb?> = <?$uart:usart:v_ucsrb?>;
	<?$uart:usart:cpu_ucsrc?> = <?$uart:usart:v_ucsrc?>;
}

void uart_putc(unsigned char c)
{
	while (!(<?$uart:usart:cpu_ucsra?> & (1<<<?$uart:usart:cpu_udre?>)))
		;
	<?$uart:usart:cpu_udr?> = c;
}

unsigned char uart_getc(void)
{
<? if (B("uart:usart:rxbuffer")) { ?>
	unsigned char c;
	while (uart_rxhead == uart_rxtail)
		;
	c = uart_rxbuf[uart_rxtail];
	uart_rxtail = (uart_rxtail + 1) % UART_RXBUFLEN;
	return c;
<? } else { ?>
	while (!(<?$uart:usart:cpu_ucsra?> & (1<<<?$uart:usart:cpu_rxc?>)))
		;
	return <?$uart:usart:cpu_udr?>;
<? } ?>
}
