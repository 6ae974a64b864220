#ifndef UART_H
#define UART_H

void uart_init(void);
void uart_putc(unsigned char c);
unsigned char uart_getc(void);

#endif
